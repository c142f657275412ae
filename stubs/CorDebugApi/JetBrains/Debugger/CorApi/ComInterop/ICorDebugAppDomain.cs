// Stand-in for the vendor's ICorDebug wrappers (ICorDebugAppDomain): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugAppDomain
  {
    int GetProcess(out ICorDebugProcess process);
    int GetID(out uint id);
    int GetName(out string name);
    int EnumerateAssemblies(out ICorDebugAssembly[] assemblies);
    int GetObject(out ICorDebugValue appDomainObject);
  }
}
