/*
 * Feeds the connected model's typing sessions into the shared typing-assist base class. For each
 * connection, every session in the TypingSessions map is advised with its own lifetime, which ends
 * when the session leaves the map or the connection drops.
 */
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.TypingAssist;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityTypingSessions : TypingSessionsBase
    {
        public UnityTypingSessions(ISolution solution, Lifetime lifetime, ILogger logger,
            RiderTextControlTypingHandlers textControlTypingHandlers, IShellLocks locks, IActionManager actionManager,
            UnityProtocolController protocolController)
            : base(solution, logger, textControlTypingHandlers, locks, actionManager)
        {
            // Subscribing happens in the constructor, so sessions from every connection made later
            // in the solution's lifetime are handled.
            protocolController.UnityConnectionAlive.WhenTrue(lifetime, lf =>
            {
                protocolController.GetModel<UnitySolutionModel>().RiderFlowModel.Value.TypingSessions
                    .View(lf, (sessionLifetime, _, typingSessionState) =>
                    {
                        AdviseTypingSession(typingSessionState, sessionLifetime);
                    });
            });
        }

        /// <summary>
        /// Requests to suspend synchronization are ignored.
        /// </summary>
        protected override void SuspendSynchronization(Lifetime lifetime, string reason)
        {
        }
    }
}
