/*
 * Forwards each session start error reason from the core session signals to the protocol
 * solution's SessionAbortedNotification signal, until the given lifetime terminates.
 */
using DPA.Core.Processing;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  public class BackendSessionAbortedNotification
  {
    public BackendSessionAbortedNotification(ISessionSignals sessionSignals,
      DpaProtocolSolution dpaProtocolSolution, Lifetime lifetime)
    {
      sessionSignals.SessionStartErrorSignal.Advise(lifetime,
        reason => dpaProtocolSolution.SessionAbortedNotification.Fire(reason));
    }
  }
}
