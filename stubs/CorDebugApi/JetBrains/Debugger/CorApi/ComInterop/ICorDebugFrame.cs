// Stand-in for the vendor's ICorDebug wrappers (ICorDebugFrame): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugFrame
  {
    int GetChain(out ICorDebugChain chain);
    int GetFunction(out ICorDebugFunction function);
    int GetFunctionToken(out uint token);
    int GetCaller(out ICorDebugFrame frame);
    int GetCallee(out ICorDebugFrame frame);
    int CreateStepper(out ICorDebugStepper stepper);
    int GetStackRange(out ulong start, out ulong end);
  }
}
