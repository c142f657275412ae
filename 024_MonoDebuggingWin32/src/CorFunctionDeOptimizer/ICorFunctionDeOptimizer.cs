using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Win32.CorAppDomainsInfo;

namespace Mono.Debugging.Win32.CorFunctionDeOptimizer
{
  /// <summary>Makes the methods a step enters run without the JIT's optimizations, so that the step stops in them with their locals.</summary>
  public interface ICorFunctionDeOptimizer
  {
    /// <summary>Whether the methods of the app domain may be de-optimized (the runtime has not refused it there).</summary>
    bool IsDeOptimizationIsEnabled(ulong appDomainId);

    /// <summary>
    /// De-optimizes the function when its module is compiled optimized and the function still runs
    /// optimized; whether it did. Never throws: a runtime that cannot do it is logged and told of.
    /// </summary>
    bool DeOptimizeIfNeededSafe([NotNull] ICorDebugFunction function, [NotNull] CorModuleInfo moduleInfo);
  }
}
