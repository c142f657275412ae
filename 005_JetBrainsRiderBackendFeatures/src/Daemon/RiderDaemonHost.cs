/*
 * Connects two daemon signals from the protocol solution model to the backend: InvalidateAll
 * invalidates the daemon, and DropAllHighlighters clears the highlighters of every Rider markup
 * contributor. Both subscriptions are tied to the component lifetime, so they stop when it ends.
 * All other setup is passed to the base host constructor.
 */
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.GeneratedCode;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Daemon
{
    [SolutionComponent]
    public class RiderDaemonHost : DaemonHostBase
    {
        public RiderDaemonHost(Lifetime lifetime, DaemonImpl daemonImpl, ISolution solution, ILogger logger,
            DocumentManager documentManager,
            DaemonExcludedFilesManager excludedFilesManager, SolutionModel solutionModel, IPsiCachesState psiCachesState, IShellLocks locks,
            DaemonEnablePolicy daemonEnablePolicy)
            : base(daemonImpl, solution, logger, documentManager, excludedFilesManager, psiCachesState, locks, daemonEnablePolicy)
        {
            var daemonModel = solutionModel.GetCurrentSolution().Daemon;
            // The signal's payload is ignored. Any firing invalidates the daemon and passes the
            // class name as the source of the request.
            daemonModel.InvalidateAll.Advise(lifetime, _ =>
            {
                daemonImpl.Invalidate(nameof(RiderDaemonHost));
            });
            daemonModel.DropAllHighlighters.Advise(lifetime, _ =>
            {
                // Enumerating the adapters and removing highlighters both happen while the read
                // lock is held. The lock is released when the cookie is disposed at the end of the
                // using block.
                using (ReadLockCookie.Create())
                {
                    var markupAdapters = solution.GetComponent<RiderMarkupHost>().MarkupAdapters; 
                    // Only adapters of type RiderMarkupModelContributor expose DocumentMarkup
                    // here. Adapters of any other type are skipped and keep their highlighters.
                    foreach (var markupAdapter in markupAdapters.OfType<RiderMarkupModelContributor>())
                        markupAdapter.DocumentMarkup.RemoveAllHighlighters();
                }
            });
        }
    }
}
