/*
 * Daemon host for Unity solutions that passes its dependencies to the shared base host and adds
 * one behavior: while the Unity connection is alive, every InvalidateAll signal from the protocol
 * daemon model invalidates the whole daemon.
 */
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.GeneratedCode;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityDaemonHost : DaemonHostBase
    {
        public UnityDaemonHost(Lifetime lifetime, DaemonImpl daemonImpl, ISolution solution, ILogger logger, DocumentManager documentManager, 
            DaemonExcludedFilesManager excludedFilesManager, UnityProtocolController protocolController, IPsiCachesState psiCachesState, IShellLocks locks, DaemonEnablePolicy daemonEnablePolicy) 
            : base(daemonImpl, solution, logger, documentManager, excludedFilesManager, psiCachesState, locks, daemonEnablePolicy)
        {
            // The subscription lives on the connection lifetime lf. It is removed when the
            // connection drops and is made again against the new model on reconnect.
            protocolController.UnityConnectionAlive.WhenTrue(lifetime, lf =>
            {
                var invalidateAll = protocolController.GetModel<UnitySolutionModel>().RiderFlowModel.Value.DaemonModel.InvalidateAll;
                // The signal's payload is ignored. Invalidate always receives the same fixed
                // string, marked non-localizable.
                invalidateAll.Advise(lf, _ => daemonImpl.Invalidate("protocolController.UnityConnectionAlive".NON_LOCALIZABLE()));
            });
        }
    }
}
