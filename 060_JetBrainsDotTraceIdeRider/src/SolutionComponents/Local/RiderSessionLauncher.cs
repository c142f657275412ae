using System;
using System.IO;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.ProfilingSessions.Util;
using JetBrains.Profiler.Windows.HostParameters;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local
{
  /// <summary>
  /// Starts a performance profiling session of a configuration: the session gets a folder of its
  /// own for its snapshots, and the profiler's host of the configuration profiles it there. The IDE
  /// is answered with the start's result.
  /// </summary>
  [SolutionComponent]
  public class RiderSessionLauncher
  {
    private readonly Lifetime myLifetime;
    private readonly IHostManager myHostManager;
    private readonly ILogger myLogger = Logger.GetLogger<RiderSessionLauncher>();

    public RiderSessionLauncher(Lifetime lifetime, IHostManager hostManager)
    {
      myLifetime = lifetime;
      myHostManager = hostManager;
    }

    public RdTask<Unit> StartNewSession(ProfileConfiguration configuration)
    {
      try
      {
        var host = HostUtil.CreateHost(configuration.HostParameters ?? new LocalHostParameters(), myLifetime, myHostManager);
        var sessionFolder = SessionsUtil.CreateSessionDirectory(FileSystemPath.Parse(Path.GetTempPath()).Combine("dotTrace"));
        myLogger.Info("Starting a profiling session in {0}", sessionFolder);
        host.Profile(configuration, sessionFolder);
        return RdTask<Unit>.Successful(Unit.Instance);
      }
      catch (Exception e)
      {
        myLogger.Warn(e, "The profiling session did not start");
        return RdTask<Unit>.Faulted(e);
      }
    }
  }
}
