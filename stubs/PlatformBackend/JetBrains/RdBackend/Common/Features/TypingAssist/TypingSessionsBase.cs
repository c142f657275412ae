// Stand-in for the vendor platform's typing sessions of the backend: while the IDE has a typing session in an editor, the backend follows it (and the product suspends the documents' synchronization); the typing assistance itself is the editor engine's, not here.
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.TypingAssist
{
  public abstract class TypingSessionsBase
  {
    protected TypingSessionsBase(ISolution solution, ILogger logger, RiderTextControlTypingHandlers typingHandlers, IShellLocks locks, IActionManager actionManager)
    {
      Solution = solution;
      Logger = logger;
      TypingHandlers = typingHandlers;
      Locks = locks;
    }

    protected ISolution Solution { get; }
    protected ILogger Logger { get; }
    protected RiderTextControlTypingHandlers TypingHandlers { get; }
    protected IShellLocks Locks { get; }

    protected void AdviseTypingSession(RdTypingSession session, Lifetime sessionLifetime)
    {
      Logger.Verbose($"Typing session in {session.EditorId}");
      lock (TypingHandlers.EditorsWithSessions) TypingHandlers.EditorsWithSessions.Add(session.EditorId);
      sessionLifetime.OnTermination(() => { lock (TypingHandlers.EditorsWithSessions) TypingHandlers.EditorsWithSessions.Remove(session.EditorId); });
      SuspendSynchronization(sessionLifetime, "Typing session");
    }

    protected abstract void SuspendSynchronization(Lifetime lifetime, string reason);
  }
}
