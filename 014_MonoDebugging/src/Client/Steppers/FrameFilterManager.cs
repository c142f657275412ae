/*
 * Step handler that checks the top frame of the stepped thread against each injected frame filter
 * in enumeration order. The first filter that wants the frame skipped ends the loop with a StepOut
 * result. A thread with no top frame, an empty filter list or a frame no filter matches all give
 * ContinueBreaking.
 */
using System.Collections.Generic;
using Mono.Debugging.Autofac;
using JetBrains.Util;

namespace Mono.Debugging.Client.Steppers;

[DebuggerSessionComponent]
public class FrameFilterManager<
  // MelbeTra disable once UnusedTypeParameter
  TThread, TAfterStepState, TStepContext> : IStepHandler<TThread, TAfterStepState, TStepContext>
  where TThread : class
  where TAfterStepState : AfterStepState<TThread, TStepContext>
  where TStepContext : StepContext<TThread> 
{
  private IEnumerable<IFrameFilter> frameFilters;
  private ILogger logger;

  public FrameFilterManager(IEnumerable<IFrameFilter> frameFilters, ILogger logger)
  {
    this.frameFilters = frameFilters;
    this.logger = logger;
  }

  public int Priority => 200;

  public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState initialSteppingState)
  {
    var topFrame = state.Thread.CallStack.TopFrame;
    // With no top frame there is nothing to filter, so no filter is asked at all.
    if (topFrame == null)
      return StepHandleResult.ContinueBreaking;

    foreach (var frameFilter in frameFilters)
    {
      logger.Trace($"Try frame filter {frameFilter.GetType()}");
      
      if (frameFilter.SkipFrame(topFrame))
      {
        logger.Trace($"Skipped frame due to {frameFilter.GetType()}");
        return StepHandleResult.StepOut;
      }
    }

    return StepHandleResult.ContinueBreaking;
  }
}
