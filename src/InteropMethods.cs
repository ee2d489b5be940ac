/*
 * Exposes a LabVIEW VI as a static .NET method. A static holder class starts one LabVIEW runtime
 * for the listed entry point the first time it is used and keeps its client pointer. Perform_Math
 * then reserves a data space for that entry point and writes its two doubles and the operation
 * into it. It calls the VI, reads one double back, and releases the data space and its buffer.
 */
using System;
using System.Reflection;
using NationalInstruments.LabVIEW.Interop;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Resources;
namespace InteropAssembly
{
    internal sealed class LvClient
    {
        internal static string[] EPointNames = { "Perform_Math.vi" };
        internal static LVRuntime LVRuntimeInst;
        internal static IntPtr LVClient;
        internal static ResourceManager StringResource;
        private LvClient()
        {
        }
        /// <summary>
        /// Runs once, on first use of any LvClient static, so the runtime is loaded from this
        /// assembly's own file path and the client pointer is set before any export uses them.
        /// </summary>
        static LvClient()
        {
            StringResource = new ResourceManager("NationalInstruments.LabVIEW.Interop.Exceptionstrings", typeof(Exceptionstrings).Assembly);
            LVRuntimeInst = new LVRuntime(EPointNames, new Uri(Assembly.GetAssembly(typeof(LvClient)).CodeBase).LocalPath, "23.0", true); 
            LVClient = LVRuntimeInst.LVClientPtr;
            
        } 
    }
    internal sealed class ArrayMarshalMethods
    {
    }
    
    public sealed class LabVIEWExports
    {
        /// <param name="input_1">
        /// Input 1
        /// </param>
        public static double Perform_Math (double input_1, double input_2, InteropAssembly.Operation operation)
        {
            int errStatus = 0;
            // Unmanaged buffer sized for one EntryPointDSRec. It is released and freed after the
            // output is read, or before an error is thrown.
            IntPtr EPDPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EntryPointDSRec)));
            
            // Reading the runtime field makes the static constructor run before the client pointer
            // is passed on.
            _ = LvClient.LVRuntimeInst;
            errStatus = LVRuntime.ReserveEntryPointDataSpaceFunc (0, LvClient.LVClient, EPDPtr);
            if (errStatus != 0)
            {
                Marshal.FreeHGlobal(EPDPtr);
                LvClient.LVRuntimeInst.throwMissingDependencyException();
            }
            List<Int32> createdDotNetCookies = new List<Int32>();
		   
            // Inputs go to fixed offsets in the data space; the enum uses the 16-bit marshaller to
            // match its ushort base type.
            DataMarshal.MarshalInputDbl (EPDPtr, input_1, 0);
            DataMarshal.MarshalInputDbl (EPDPtr, input_2, 5);
            DataMarshal.MarshalInputEnum16 (EPDPtr, operation, 13);
            errStatus = LVRuntime.CallVIFromDllFunc (0, LvClient.LVClient, EPDPtr);
            // On a failed call the data space is released and the buffer is freed before throwing,
            // so neither one leaks.
            if (errStatus != 0) 
            {
                LVRuntime.ReleaseEntryPointDataSpaceFunc (0, LvClient.LVClient, EPDPtr);
                Marshal.FreeHGlobal(EPDPtr);
                throw new VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
            }
            double result = DataMarshal.MarshalOutputDbl (EPDPtr, 4);
           
            DataMarshal.ReleaseDotNetCookies(createdDotNetCookies);		
		    errStatus = LVRuntime.ReleaseEntryPointDataSpaceFunc (0, LvClient.LVClient, EPDPtr);
		    Marshal.FreeHGlobal(EPDPtr);
		    
		    return result;
        }
    }
}
