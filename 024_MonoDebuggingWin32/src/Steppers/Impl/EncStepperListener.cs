/*
 * Reports a completed step when the runtime finishes remapping a function after an
 * edit-and-continue change during a step. Each step-over, step-into or step-out subscribes to the
 * remap-complete event for one lifetime. The first such event ends that lifetime, keeps the
 * process from continuing and raises a step-completed event for the remapped thread.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Threads;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class EncStepperListener : IStepListener<ICorThread, CorStepContext>
  {
    private readonly CorDebuggerSession mySession;
    /// <summary>
    /// Holds at most one live subscription: Next ends the previous lifetime, and TerminateCurrent
    /// ends the current one.
    /// </summary>
    private readonly SequentialLifetimes myLifetimes;

    public EncStepperListener(CorDebuggerSession session)
    {
      mySession = session;
      myLifetimes = new SequentialLifetimes(session.Lifetime);
    }

    public void BeforeStepInto(CorStepContext stepContext)
    {
      BeforeStep();
    }

    public void BeforeStepOut(CorStepContext stepContext)
    {
      BeforeStep();
    }

    public void BeforeStepOver(CorStepContext stepContext)
    {
      BeforeStep();
    }

    public void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo)
    {
    }

    public void OnDebuggerBreak()
    {
      // A break that comes before any remap ends the pending subscription, so a later remap is not
      // reported as a step.
      myLifetimes.TerminateCurrent();
    }

    private void BeforeStep()
    {
      Lifetime lifetime = myLifetimes.Next();
      mySession.EventProcessor.OnFunctionRemapCompleteCalled.Advise(
        lifetime,
        args =>
        {
          // Ending the lifetime first makes each step report a remap at most once.
          myLifetimes.TerminateCurrent();
          args.Continue = false;

          var corThread = CorThread.Create(args.Thread);

          mySession.ResetTimeStampHandlesAndThreads();

          IThread<ICorThread> steppedThread =
            mySession.ThreadsManager.GetThread(corThread);

          var stepCompletedTargetEventArgs =
            new StepCompletedTargetEventArgs()
              {Process = mySession.GetProcessInfo(), Thread = steppedThread};
          mySession.OnTargetEvent(stepCompletedTargetEventArgs);
        });
    }
  }
}
