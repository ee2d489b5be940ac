using InteropAssembly;
using NationalInstruments.LabVIEW.Interop;
using Xunit;

public class PerformMathTests
{
    [Theory]
    [InlineData(Operation.Add, 9)]
    [InlineData(Operation.Sub, 5)]
    [InlineData(Operation.Mul, 14)]
    [InlineData(Operation.Div, 3.5)]
    public void ComputesInput1OpInput2(Operation operation, double expected) =>
        Assert.Equal(expected, LabVIEWExports.Perform_Math(7, 2, operation));

    /// <summary>
    /// Value 7 matches no case in PerformMath, so it throws ArgumentOutOfRangeException and
    /// CallVIFromDllFunc returns status 1.
    /// </summary>
    [Fact]
    public void FailedRoutineThrowsVIAssemblyException() =>
        Assert.Throws<VIAssemblyException>(() => LabVIEWExports.Perform_Math(7, 2, (Operation)7));
}
