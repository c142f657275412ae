// Stand-in for the vendor's ICorDebug wrappers (ICorDebugStepperEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public static class ICorDebugStepperEx
  {
    /// <summary>Steps over (or into) the IL ranges, all of them.</summary>
    public static void StepRange(this ICorDebugStepper stepper, bool stepIn, COR_DEBUG_STEP_RANGE[] ranges) =>
      stepper.StepRange(stepIn, ranges, (uint)ranges.Length).AssertSucceeded("StepRange");
  }
}
