/*
 * Connects typing sessions sent over the protocol to the base typing-session handling for a
 * solution. The constructor fetches the project document operation model and watches its
 * TypingSession property for the component lifetime. Each non-null session state goes to
 * AdviseTypingSession, together with a lifetime that lasts while that state is current. Requests
 * from the base to suspend synchronization are forwarded to the document transactions monitor.
 */
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.TextControl.TypingAssist;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.TypingAssist;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.TypingAssist
{
  [SolutionComponent]
  public class RiderTypingSessions : TypingSessionsBase
  {
    private readonly RiderSolutionDocumentTransactionsMonitor mySolutionDocumentTransactionManager;
    private readonly RiderProjectDocumentOperationModel myOperationModel;

    public RiderTypingSessions(ISolution solution, Lifetime lifetime, ILogger logger, SolutionModel solutionModel,
      RiderTextControlTypingHandlers textControlTypingHandlers, IShellLocks locks, IActionManager actionManager,
      RiderSolutionDocumentTransactionsMonitor transactionsMonitor)
      : base(solution, logger, textControlTypingHandlers, locks, actionManager)
    {
      mySolutionDocumentTransactionManager = transactionsMonitor;
      myOperationModel = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel();
      // This must run after myOperationModel is assigned, because the subscription reads that
      // field.
      AdviseSolutionModel(lifetime, solutionModel);
    }

    private void AdviseSolutionModel(Lifetime componentLifetime, SolutionModel solutionModel)
    {
      // The sessionLifetime ends when the property changes or becomes null, and this tears down
      // whatever AdviseTypingSession attached for the previous state.
      myOperationModel.TypingSession.ViewNotNull(componentLifetime, (sessionLifetime, state) =>
      {
        AdviseTypingSession(state, sessionLifetime);
      });
    }

    protected override void SuspendSynchronization(Lifetime lifetime, string reason)
    {
      // The lifetime and reason are passed on unchanged, so the monitor determines how long the
      // suspension holds.
      mySolutionDocumentTransactionManager.SuspendSynchronization(lifetime, reason);
    }
  }
}
