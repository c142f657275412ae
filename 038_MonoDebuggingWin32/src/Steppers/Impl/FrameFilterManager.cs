/*
 * Runs after each completed step and asks each registered IFrameFilter whether the new frame
 * should be skipped. The first filter that says yes sets AutoStepInto on the thread's stepping
 * state; the stepper then steps out, the target resumes, and true is returned. If no filter
 * matches, including when none are registered, it returns false.
 */
using System.Collections.Generic;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Steppers;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class FrameFilterManager : IStepHandler<ICorDebugThread, CorAfterStepState, CorStepContext>
  {
    private readonly CorStepper myCorStepper;
    private readonly IEnumerable<IFrameFilter> myFrameFilters;
    private readonly ILogger myLogger;

    public FrameFilterManager(CorStepper corStepper, IEnumerable<IFrameFilter> frameFilters, ILogger logger)
    {
      myCorStepper = corStepper;
      myFrameFilters = frameFilters;
      myLogger = logger;
    }

    public int Priority { get; } = 150;

    public bool TryStepComplete(CorAfterStepState state)
    {
      var threadSteppingState = myCorStepper.GetSteppingState(state.Thread.Thread);

      foreach (var frameFilter in myFrameFilters)
      {
        myLogger.Trace($"Try frame filter {frameFilter.GetType()}");
        if (frameFilter.SkipFrame(state.Frame))
        {
          myLogger.Trace($"Skipped frame due to {frameFilter.GetType()}");
          threadSteppingState.AutoStepInto = true;
          state.Stepper.StepOut_();
          myCorStepper.Session.ThreadsManager.ContinueWithTimeStamp();
          return true;
        }
      }
      return false;
    }
  }
}
