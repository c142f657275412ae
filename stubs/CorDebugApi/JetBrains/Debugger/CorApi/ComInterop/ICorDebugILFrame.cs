// Stand-in for the vendor's ICorDebug wrappers (ICorDebugILFrame): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugILFrame : ICorDebugFrame
  {
    int GetIP(out uint offset, out CorDebugMappingResult mappingResult);
    int SetIP(uint offset);
    int CanSetIP(uint offset);
    int GetLocalVariable(uint index, out ICorDebugValue value);
    int GetArgument(uint index, out ICorDebugValue value);
    int EnumerateLocalVariables(out uint count);
    int EnumerateArguments(out uint count);
  }
}
