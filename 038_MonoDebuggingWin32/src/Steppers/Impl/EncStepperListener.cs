/*
 * Makes an edit-and-continue function remap during a step end that step with a stop. Before each
 * step it subscribes, under a fresh SequentialLifetimes lifetime, to remap-complete events. When
 * one arrives, the handler ends its subscription, refuses to continue, resets timestamp handles
 * and threads, and raises TargetInterrupted for that thread. Starting another step or a debugger
 * break ends the previous subscription.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;
using JetBrains.Lifetimes;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Steppers;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class EncStepperListener : IStepListener<ICorDebugThread, CorStepContext>
  {
    private readonly CorDebuggerSession mySession;
    private readonly SequentialLifetimes myLifetimes;

    public EncStepperListener(CorDebuggerSession session)
    {
      mySession = session;
      myLifetimes = new SequentialLifetimes(session.Lifetime);
    }

    public void BeforeStepInto(CorStepContext stepContext) => BeforeStep();

    public void BeforeStepOut(CorStepContext stepContext) => BeforeStep();

    public void BeforeStepOver(CorStepContext stepContext) => BeforeStep();

    /// <summary>
    /// Smart step into does not subscribe, so a remap during it raises no interrupt here.
    /// </summary>
    public void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo) {}

    public void OnDebuggerBreak() => myLifetimes.TerminateCurrent();

    private void BeforeStep()
    {
      // Next terminates the previous step's lifetime, so only one remap subscription is live at a
      // time.
      var lifetime = myLifetimes.Next();
      mySession.EventProcessor.OnFunctionRemapCompleteCalled.Advise(lifetime, e =>
      {
        // The lifetime is ended first so this handler runs at most once per step.
        myLifetimes.TerminateCurrent();
        e.Continue = false;
        var thread = e.Thread;
        mySession.ResetTimeStampHandlesAndThreads();
        var threadInfo = mySession.ThreadsManager.GetThread(thread);
        var args = new TargetEventArgs(TargetEventType.TargetInterrupted)
        {
          Process = mySession.GetProcessInfo(),
          Thread = threadInfo,
        };
        mySession.OnTargetEvent(args);
      });
    }
  }
}
