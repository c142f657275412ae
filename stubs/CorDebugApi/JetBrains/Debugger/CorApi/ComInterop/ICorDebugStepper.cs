// Stand-in for the vendor's ICorDebug wrappers (ICorDebugStepper): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugStepper
  {
    int IsActive(out bool active);
    int Deactivate();
    int SetInterceptMask(uint mask);
    int SetUnmappedStopMask(uint mask);
    int Step(bool stepIn);
    int StepRange(bool stepIn, COR_DEBUG_STEP_RANGE[] ranges, uint count);
    int StepOut();
    int SetRangeIL(bool rangeIL);
  }
}
