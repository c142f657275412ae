using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Unity
{
  /// <summary>
  /// Controls the Unity editor bound to the current solution: version queries, startup and
  /// profiling.
  /// </summary>
  public interface IUnityController
  {
    Version GetUnityVersion();

    string GetPresentableUnityVersion();
    bool IsUnityEditorUnitTestRunStrategy(IUnitTestRunStrategy strategy);
    /// <summary>
    /// The condition, when given, is a predicate supplied by the caller; the lifetime bounds the
    /// returned task.
    /// </summary>
    Task<int> StartUnity(Lifetime lifetime, Func<bool> condition = null);
    /// <summary>
    /// With no path given, the profiler API location is left to the implementation; user assemblies
    /// are reloaded unless the caller passes false.
    /// </summary>
    Task StartProfiler(Lifetime lifetime, FileSystemPath unityProfilerApiPath = null, bool reloadUserAssemblies = true);
    Task StopProfiler(Lifetime lifetime);
    bool IsUnitySolution();
    /// <summary>The running editor's process id; null when no editor runs.</summary>
    int? TryGetUnityProcessId();
    /// <summary>The editor's executable and its arguments for this solution; null when there is no editor.</summary>
    string[] GetUnityCommandline();
    Task<ExitUnityResult> ExitUnityAsync(Lifetime lifetime, bool force);
    /// <summary>Completes with the process id of the next editor that connects.</summary>
    Task<int> WaitConnectedUnityProcessId(Lifetime lifetime);
  }
}
