/*
 * Steps by sequence-point ranges and, after each step completes, decides whether to stop or step
 * again. TryStep steps over the current sequence point's range, or with an empty range list when
 * none is known, and then resumes threads. TryStepComplete checks where the thread landed: it
 * either issues another step into, out or over and returns true, or returns false to accept the
 * location. Step-out isn't handled here.
 */
using System;
using Debugger.Common.Utils;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class SequencePointsStepper : IAdditionalStepper<ICorDebugThread, CorStepContext>,
  IStepHandler<ICorDebugThread, CorAfterStepState, CorStepContext>
{
  private readonly CorDebuggerSession mySession;
  private readonly CorStepper         myCorStepper;
  private readonly ILogger            myLogger;

  public SequencePointsStepper(CorDebuggerSession session, CorStepper corStepper, ILogger logger)
  {
    mySession   = session;
    myCorStepper = corStepper;
    myLogger     = logger;
  }


  public int Priority => 50;

  public bool TryStepInto(CorStepContext stepContext)
  {
    return TryStep(stepContext, true);
  }

  public bool TryStepOver(CorStepContext stepContext)
  {
    return TryStep(stepContext, false);
  }


  /// <summary>
  /// Always returns true, because a step is always issued and threads are resumed.
  /// </summary>
  public bool TryStep(CorStepContext stepContext, bool isInto)
  {
    if (stepContext.CurrentSequencePoint.HasValue)
    {
      var debugStepRange = stepContext.CurrentSequencePoint.Value;
      stepContext.Stepper.StepRange(isInto, [debugStepRange]);
    }
    else
    {
      myLogger.Trace("Unable to evaluate step range.");
      stepContext.Stepper.StepRange(isInto, []);
    }
    
    mySession.ThreadsManager.ContinueWithTimeStamp();
    return true;
  }


  /// <summary>
  /// Checks run in this order: no sequence point, property or operator entry, missing source,
  /// hidden sequence point. Each branch that steps again sets AutoStepInto on the thread's stepping
  /// state and resumes threads before returning true.
  /// </summary>
  public bool TryStepComplete(CorAfterStepState state)
  {
    var steppingState = myCorStepper.GetSteppingState(state.Thread.Thread);
    var reason        = state.StepReason;

    // External source locations count only when this step entered or returned from a call.
    var enableExternalSourceDebug = mySession.Options.EnableExternalSourceDebug &&
                                    (reason == CorDebugStepReason.STEP_CALL ||
                                     reason == CorDebugStepReason.STEP_RETURN);

    var corDebugFrame = state.Frame;
    if (corDebugFrame is null)
    {
      throw new InvalidOperationException("corDebugFrame is null");
    }

    var corSequencePoint = FrameUtil.GetSequencePoint(
      corDebugFrame, true, mySession, enableExternalSourceDebug, false, false);

    if (corSequencePoint is null)
    {
      var corFunction = corDebugFrame.GetFunction();
      var described = CorMetadataUtil.GetMethodInfo(corFunction, mySession);
      var implementingMethods = described.Method.ImplementedMethods;
      // With no sequence point, a method that implements other methods gets one more step into.
      // Otherwise the stepper steps out.
      if (implementingMethods.Count > 0)
      {
        steppingState.AutoStepInto = true;
        state.Stepper.Step(true.ToInt());
        mySession.ThreadsManager.ContinueWithTimeStamp();
        return true;
      }

      myLogger.Trace("Failed to find appropriate sequence point, step out");
      steppingState.AutoStepInto = true;
      state.Stepper.StepOut_();
      mySession.ThreadsManager.ContinueWithTimeStamp();
      return true;
    }

    // Stepping out of a property or operator happens only on STEP_CALL, and only when the option
    // is on or the method is compiler generated.
    if (mySession.Options.StepOverPropertiesAndOperators || mySession.IsCompilerGenerated(state.MethodInfo))
    {
      if (mySession.IsPropertyOrOperatorMethod(state.MethodInfo) &&
          reason == CorDebugStepReason.STEP_CALL)
      {
        myLogger.Trace(
          "StepOverPropertiesAndOperators, or is compiler generated method or property, step out");
        steppingState.AutoStepInto = true;
        state.Stepper.StepOut_();
        mySession.ThreadsManager.ContinueWithTimeStamp();
        return true;
      }
    }

    // Stepping out also happens when the document file doesn't exist on disk and external source
    // debugging is disabled.
    if (!mySession.Options.EnableExternalSourceDebug && !corSequencePoint.Document.Url.Exists())
    {
      myLogger.Trace($"Current location doesn't exist: {corSequencePoint.Document.Url}, "
                   + "ignoring missing source file locations and external source debug is disabled");
      steppingState.AutoStepInto = true;
      state.Stepper.StepOut_();
      mySession.ThreadsManager.ContinueWithTimeStamp();
      return true;
    }

    // A hidden point reached normally or by return is stepped over, and one reached by a call is
    // stepped into. An unknown reason returns false without stepping.
    if (corSequencePoint.IsHidden)
    {
      myLogger.Trace("Stepping over hidden sequence points");
      switch (reason)
      {
        case CorDebugStepReason.STEP_NORMAL:
        case CorDebugStepReason.STEP_RETURN:
          myCorStepper.StepOver(state.CreateStepContext());
          break;
        case CorDebugStepReason.STEP_CALL:
          myCorStepper.StepInto(state.CreateStepContext());
          break;
        default:
          myLogger.Warn($"Unexpected type of CorDebugStepReason: {reason}");
          return false;
      }

      return true;
    }

    return false;
  }

  /// <summary>
  /// Always false, so step-out requests are never handled by this stepper.
  /// </summary>
  public bool TryStepOut(CorStepContext context)
  {
    return false;
  }
}
