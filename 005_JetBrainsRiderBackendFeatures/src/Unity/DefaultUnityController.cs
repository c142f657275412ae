/*
 * Supplies a fallback Unity controller that reports no Unity solution or editor. It returns fixed
 * neutral values without any side effects: a default version, empty or null strings, a zero or
 * missing process id, and already-completed tasks.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Unity
{
  [SolutionComponent]
  public class DefaultUnityController : IUnityController
  {
    public Version GetUnityVersion()
    {
      return new Version();
    }

    public string GetPresentableUnityVersion()
    {
      return string.Empty;
    }

    public bool IsUnityEditorUnitTestRunStrategy(IUnitTestRunStrategy strategy)
    {
      return false;
    }

    public Task<int> StartUnity(Lifetime lifetime, Func<bool> condition = null)
    {
      // Completes immediately with 0 and never evaluates the condition.
      return Task.FromResult(0);
    }

    public Task StartProfiler(Lifetime lifetime, FileSystemPath unityProfilerApiPath = null, bool reloadUserAssemblies = true)
    {
      return Task.CompletedTask;
    }

    public Task StopProfiler(Lifetime lifetime)
    {
      return Task.CompletedTask;
    }

    public bool IsUnitySolution()
    {
      return false;
    }

    public int? TryGetUnityProcessId()
    {
      return null;
    }

    public string[] GetUnityCommandline()
    {
      // Returns null, not an empty array, so callers must handle null.
      return null;
    }

    public Task<ExitUnityResult> ExitUnityAsync(Lifetime lifetime, bool force)
    {
      // Exiting is reported as successful with no reason or exception, since there is nothing to
      // exit.
      return Task.FromResult(new ExitUnityResult(true, null, null));
    }

    public Task<int> WaitConnectedUnityProcessId(Lifetime lifetime)
    {
      return Task.FromResult(0);
    }
  }
}
