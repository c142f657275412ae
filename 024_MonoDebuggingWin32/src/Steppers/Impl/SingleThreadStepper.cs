/*
 * Keeps stepping on the thread where the step began. Before each step-into, step-over or step-out
 * it records that thread's id. When the session option is enabled, a step completion reported on
 * any other thread returns `ContinueExecution`, so the process resumes instead of stopping there.
 */
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class SingleThreadStepper : IStepListener<ICorThread, CorStepContext>, IStepHandler<ICorThread, CorAfterStepState, CorStepContext>
  {
    private static readonly ILogger ourLog = Logger.GetLogger<SingleThreadStepper>();
    private readonly CorDebuggerSession mySession;
    /// <summary>
    /// Id of the thread that started the latest step, shared between the `Before*` callbacks and
    /// `TryStepComplete`; it is zero until the first step.
    /// </summary>
    private long myThreadId;

    public SingleThreadStepper(CorDebuggerSession session) => mySession = session;

    public void BeforeStepInto(CorStepContext stepContext) => BeforeStep(stepContext.ThreadId);

    public void BeforeStepOut(CorStepContext stepContext) => BeforeStep(stepContext.ThreadId);

    public void BeforeStepOver(CorStepContext stepContext) => BeforeStep(stepContext.ThreadId);

    /// <summary>
    /// Smart step-into does not update the id, so it keeps the value from the previous ordinary
    /// step.
    /// </summary>
    public void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo)
    {
    }

    public void OnDebuggerBreak()
    {
    }

    private void BeforeStep(long threadId)
    {
      ourLog.WhenTrace()?.Log(nameof (BeforeStep));
      myThreadId = threadId;
    }

    public int Priority => 5000;

    public StepHandleResult TryStepComplete(
      CorAfterStepState state,
      ThreadSteppingState initialSteppingState)
    {
      bool isEnabled = mySession.Options.EnableSingleThreadStepper;
      // Example: a step begun on thread 12 that completes on thread 7 with the option on continues
      // execution. With the option off, every completion returns `None`.
      if (isEnabled && state.GetThreadId() != myThreadId)
      {
        ourLog.WhenTrace()?.Log($"{nameof (TryStepComplete)} isEnabled: {isEnabled} {"ContinueExecution"}");
        return StepHandleResult.ContinueExecution;
      }
      ourLog.WhenTrace()?.Log($"{nameof (TryStepComplete)} isEnabled: {isEnabled} {"ContinueBreaking"}");
      return StepHandleResult.None;
    }
  }
}
