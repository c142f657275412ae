// Stand-in for the vendor platform's DaemonHostBase: the backend side of the IDE's daemon model, over
// the solution's daemon.
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public abstract class DaemonHostBase
  {
    protected DaemonHostBase(DaemonImpl daemonImpl, ISolution solution, ILogger logger, DocumentManager documentManager,
      DaemonExcludedFilesManager excludedFilesManager, IPsiCachesState psiCachesState, IShellLocks locks, DaemonEnablePolicy daemonEnablePolicy)
    {
      Daemon = daemonImpl;
      Solution = solution;
      Logger = logger;
    }

    protected DaemonImpl Daemon { get; }
    protected ISolution Solution { get; }
    protected ILogger Logger { get; }
  }
}
