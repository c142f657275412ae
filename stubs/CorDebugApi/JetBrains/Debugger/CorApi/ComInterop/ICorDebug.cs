// Stand-in for the vendor's ICorDebug wrappers (ICorDebug): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebug
  {
    int Initialize();
    int Terminate();
    int CreateProcess(string applicationName, string commandLine, out ICorDebugProcess process);
    int DebugActiveProcess(uint id, bool win32Attach, out ICorDebugProcess process);
  }
}
