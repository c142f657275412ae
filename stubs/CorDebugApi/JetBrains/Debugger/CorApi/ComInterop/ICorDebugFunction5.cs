// Stand-in for the vendor's ICorDebug wrappers (ICorDebugFunction5): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugFunction5
  {
    int AreOptimizationsDisabled(out bool disabled);
    int DisableOptimizations();
  }
}
