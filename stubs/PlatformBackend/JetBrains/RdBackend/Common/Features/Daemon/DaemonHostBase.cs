// Stand-in for the vendor platform's DaemonHostBase: the backend side of the IDE's daemon model, over
// the solution's daemon: the daemon model of a document that an editor shows, bound while the editor
// shows it, and the daemon runs on the document meanwhile.
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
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

    /// <summary>Binds the daemon model of a document for as long as its editor shows it, the daemon running on the document meanwhile (the state the model would carry is the code model's, not here).</summary>
    public void BindDaemonModel(Lifetime lifetime, IDocument document, RdDaemonModel daemonModel)
    {
      Daemon.ShowDocument(lifetime, document);
      Logger.Verbose($"Daemon model of {document} bound");
      lifetime.OnTermination(() => Logger.Verbose($"Daemon model of {document} unbound"));
    }
    protected ISolution Solution { get; }
    protected ILogger Logger { get; }
  }
}
