using System;
using System.Collections.Concurrent;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Win32.CorAppDomainsInfo;

namespace Mono.Debugging.Win32.CorFunctionDeOptimizer
{
  /// <summary>
  /// De-optimizes through the runtime's own switch of a function (<see cref="ICorDebugFunction5"/>, which the
  /// .NET runtime carries and the .NET Framework's does not): once the runtime refuses it in an app domain,
  /// de-optimization is off there.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class RuntimeFunctionDeOptimizer : ICorFunctionDeOptimizer
  {
    private readonly ILogger myLogger;
    private readonly ConcurrentDictionary<ulong, bool> myRefusingAppDomains = new();

    public RuntimeFunctionDeOptimizer([NotNull] ILogger logger) => myLogger = logger;

    public bool IsDeOptimizationIsEnabled(ulong appDomainId) => !myRefusingAppDomains.ContainsKey(appDomainId);

    public bool DeOptimizeIfNeededSafe(ICorDebugFunction function, CorModuleInfo moduleInfo)
    {
      // A module built for debugging runs without the optimizations already.
      if (moduleInfo.IsRoslynCompiledAsDebugFriendly() == true)
        return false;
      try
      {
        if (function is not ICorDebugFunction5 function5)
        {
          Refuse(moduleInfo, "the runtime cannot switch a function's optimizations");
          return false;
        }

        if (function5.AreOptimizationsDisabled(out var disabled) >= 0 && disabled)
          return false;
        var result = function5.DisableOptimizations();
        if (result >= 0)
          return true;
        Refuse(moduleInfo, $"the runtime refused it (0x{result:X8})");
        return false;
      }
      catch (Exception e)
      {
        myLogger.Warn(e, $"Can't de-optimize a function of {moduleInfo.Name}");
        return false;
      }
    }

    private void Refuse([NotNull] CorModuleInfo moduleInfo, [NotNull] string reason)
    {
      myLogger.Warn($"Can't de-optimize a function of {moduleInfo.Name}: {reason}");
      if (moduleInfo.Module.GetAssembly(out var assembly) >= 0 && assembly.GetAppDomain(out var appDomain) >= 0 && appDomain.GetID(out var id) >= 0)
        myRefusingAppDomains[id] = true;
    }
  }
}
