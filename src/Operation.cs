/*
 * Names the four operations passed to Perform_Math as 16-bit values.
 */
using NationalInstruments.LabVIEW.Interop;

namespace InteropAssembly
{
    public enum Operation : ushort
    {
        Add = 0,
        Sub = 1,
        Mul = 2,
        Div = 3
    }
}
