// Stand-in for the vendor's ICorDebug wrappers (ICorDebugModule): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugModule
  {
    int GetProcess(out ICorDebugProcess process);
    int GetAssembly(out ICorDebugAssembly assembly);
    int GetName(out string name);
    int GetBaseAddress(out ulong address);
    int GetFunctionFromToken(uint methodDef, out ICorDebugFunction function);
    int GetClassFromToken(uint typeDef, out ICorDebugClass @class);
    int IsDynamic(out bool dynamic);
    int IsInMemory(out bool inMemory);
    int GetMetaDataInterface(Guid riid, out object metadata);
    int GetJMCStatus(out bool isJustMyCode);
  }
}
