// Stand-in for the vendor's ICorDebug wrappers (ICorDebugFunction): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugFunction
  {
    int GetModule(out ICorDebugModule module);
    int GetClass(out ICorDebugClass @class);
    int GetToken(out uint methodDef);
    int GetILCode(out ICorDebugCode code);
    int GetNativeCode(out ICorDebugCode code);
    int CreateBreakpoint(out ICorDebugFunctionBreakpoint breakpoint);
    int GetCurrentVersionNumber(out uint version);
    int GetJMCStatus(out bool isJustMyCode);
  }
}
