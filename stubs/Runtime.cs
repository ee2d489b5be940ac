// Stand-in for the run-time engine behind NationalInstruments.LabVIEW.Interop, which can't run here.
// A data space is a set of numbered slots; the routines it can run are written below in C#.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NationalInstruments.LabVIEW.Interop
{
    public struct EntryPointDSRec
    {
        public IntPtr DataSpace;
    }

    public sealed class VIAssemblyException : Exception
    {
        public VIAssemblyException(string message) : base(message) { }
    }

    public static class Exceptionstrings
    {
        public static string FailedinCopyDefForLVDLL => "The run-time engine failed to run the routine.";
    }

    public sealed class LVRuntime
    {
        static readonly Dictionary<string, Action<Dictionary<int, object>>> Routines = new() { ["Perform_Math.vi"] = PerformMath };
        readonly string[] entryPointNames;

        public LVRuntime(string[] entryPointNames, string path, string version, bool option)
        {
            this.entryPointNames = entryPointNames;
            LVClientPtr = GCHandle.ToIntPtr(GCHandle.Alloc(this));
        }

        public IntPtr LVClientPtr { get; }

        public static int ReserveEntryPointDataSpaceFunc(int entryPoint, IntPtr client, IntPtr epd)
        {
            if (Routine(entryPoint, client) == null)
                return 1;
            var space = GCHandle.Alloc(new Dictionary<int, object>());
            Marshal.StructureToPtr(new EntryPointDSRec { DataSpace = GCHandle.ToIntPtr(space) }, epd, false);
            return 0;
        }

        // Like the engine's native call, a failed routine is reported by a nonzero status.
        public static int CallVIFromDllFunc(int entryPoint, IntPtr client, IntPtr epd)
        {
            try { Routine(entryPoint, client)(DataMarshal.Slots(epd)); }
            catch (ArgumentOutOfRangeException) { return 1; }
            return 0;
        }

        public static int ReleaseEntryPointDataSpaceFunc(int entryPoint, IntPtr client, IntPtr epd)
        {
            DataMarshal.Space(epd).Free();
            return 0;
        }

        public void throwMissingDependencyException() =>
            throw new VIAssemblyException("No routine for the entry points " + string.Join(", ", entryPointNames));

        static Action<Dictionary<int, object>> Routine(int entryPoint, IntPtr client) =>
            Routines.GetValueOrDefault(((LVRuntime)GCHandle.FromIntPtr(client).Target).entryPointNames[entryPoint]);

        // Perform_Math.vi: input 1 in slot 0, input 2 in slot 5, the operation in slot 13, the result to slot 4.
        static void PerformMath(Dictionary<int, object> slots)
        {
            double x = (double)slots[0], y = (double)slots[5];
            slots[4] = (ushort)slots[13] switch
            {
                0 => x + y,
                1 => x - y,
                2 => x * y,
                3 => x / y,
                var operation => throw new ArgumentOutOfRangeException(nameof(operation)),
            };
        }
    }

    public static class DataMarshal
    {
        internal static GCHandle Space(IntPtr epd) => GCHandle.FromIntPtr(Marshal.PtrToStructure<EntryPointDSRec>(epd).DataSpace);

        internal static Dictionary<int, object> Slots(IntPtr epd) => (Dictionary<int, object>)Space(epd).Target;

        public static void MarshalInputDbl(IntPtr epd, double value, int slot) => Slots(epd)[slot] = value;

        public static void MarshalInputEnum16(IntPtr epd, Enum value, int slot) => Slots(epd)[slot] = Convert.ToUInt16(value);

        public static double MarshalOutputDbl(IntPtr epd, int slot) => (double)Slots(epd)[slot];

        // The stand-in hands out no .NET cookies, so releasing them only empties the list.
        public static void ReleaseDotNetCookies(List<int> cookies) => cookies.Clear();
    }
}
