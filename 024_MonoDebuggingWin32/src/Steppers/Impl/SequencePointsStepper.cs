/*
 * Drives step-into and step-over through ICorDebug range stepping, and after each step decides
 * whether to stop or step again. `TryStep` hands the stepper the current sequence point range, or
 * no range when it is unknown, then resumes threads. `TryStepComplete` examines the frame where
 * the step stopped. Depending on sequence point availability, property and operator options,
 * whether the source file exists, and hidden points, it returns `StepInto`, `StepOver`, `StepOut`
 * or `None` to accept the stop. Step-out is left to other steppers.
 */
using System;
using Debugger.Common;
using Debugger.Common.Utils;
using JetBrains.Diagnostics;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Debug;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class SequencePointsStepper : IAdditionalStepper<ICorThread, CorStepContext>, IStepHandler<ICorThread, CorAfterStepState, CorStepContext>
  {
    private static readonly ILogger myLogger = Logger.GetLogger<SequencePointsStepper>();
    private readonly CorDebuggerSession mySession;

    public int Priority => 50;

    public SequencePointsStepper(CorDebuggerSession session, CorStepper corStepper) => mySession = session;

    public bool TryStepInto(CorStepContext stepContext) => TryStep(stepContext, true);

    public bool TryStepOver(CorStepContext stepContext) => TryStep(stepContext, false);

    public bool TryStep(CorStepContext stepContext, bool isInto)
    {
      myLogger.Trace($"Trying to step ({nameof(isInto)} = {isInto})");
      // The default range is used only by the trace below; the actual stepping decision checks the
      // original nullable value.
      SequencePointRange sequencePointRange = stepContext.SequencePointRange ?? new SequencePointRange();
      myLogger.Trace($"Current sequence point: {sequencePointRange.StartOffset}, {sequencePointRange.EndOffset}");
      myLogger.Trace($"Current method: {stepContext.Method}");
      if (stepContext.SequencePointRange != null)
        stepContext.Stepper.StepRange(isInto, new[]
        {
          CorStepperUtils.ToCorStepRange(sequencePointRange)
        });
      else
      {
        myLogger.Trace("Unable to evaluate step range.");
        // Without a known range the stepper still gets a `StepRange` call, with an empty range
        // array.
        stepContext.Stepper.StepRange(isInto, Array.Empty<COR_DEBUG_STEP_RANGE>());
      }

      // The step runs only once threads are resumed; returning true tells the caller this stepper
      // handled the request.
      mySession.ThreadsManager.ContinueWithTimeStamp();
      return true;
    }

    public StepHandleResult TryStepComplete(
      CorAfterStepState state,
      ThreadSteppingState initialSteppingState)
    {
      myLogger.Trace("Trying to handle step complete event");
      myLogger.Trace($"Current state: Method = {state.Method}");
      CorDebugStepReason stepReason = state.StepReason;
      // True only when the step stopped because a call was entered; the step-out/step-into choices
      // below depend on it.
      bool stepOutFlag = stepReason == CorDebugStepReason.STEP_CALL;
      ICorFrame frame = state.Frame;
      if (frame == null)
      {
        // In mixed mode a stop without a managed frame is accepted as-is; otherwise a missing
        // frame is treated as an error.
        if (mySession.IsMixedMode)
          return StepHandleResult.None;
        throw new InvalidOperationException("corDebugFrame is null");
      }
      var debugModule = frame.GetFunction().GetModule();
      var moduleInfo = mySession.AppDomainsManager.TryGetModuleInfo(debugModule);
      // Symbol source choice depends on the step reason and on external source debugging; the
      // helper at the end shows the mapping.
      var symbolsType = GetSymbolsTypeForStep(mySession.Options.EnableExternalSourceDebug, stepReason);
      var sequencePoint = frame.GetSequencePoint(moduleInfo?.Symbols, symbolsType, false);
      if (sequencePoint == null)
      {
        myLogger.Trace("Can't get sequence point for current frame");
        var methodInfo = CorMetadataUtil.GetMethodInfo(frame.GetFunction(), mySession);
        // No sequence point here: if the method implements other methods, stepping continues
        // inward, otherwise it steps over to reach code with a sequence point.
        if (methodInfo?.Method?.ImplementedMethods.Count > 0)
        {
          myLogger.Trace($"There're several implemented methods:{Environment.NewLine}{string.Join(Environment.NewLine, methodInfo.Method.ImplementedMethods)}");
          myLogger.Trace("Doing auto step into");
          return StepHandleResult.StepInto;
        }
        myLogger.Trace("Failed to find an appropriate sequence point, step over");
        return StepHandleResult.StepOver;
      }

      // Stepping into a property or operator method through a call is undone by a step out, when
      // the option is on or the method is compiler generated.
      if ((mySession.Options.StepOverPropertiesAndOperators || state.MethodInfo.IsCompilerGenerated()) && state.MethodInfo.IsPropertyOrOperatorMethod() && stepOutFlag)
      {
        myLogger.Trace("StepOverPropertiesAndOperators, or is compiler generated method or property, step out");
        return StepHandleResult.StepOut;
      }

      // For a location whose source file is missing, the stop is usually rejected: a stop reached
      // by a call steps into further, any other stop steps out.
      if (!sequencePoint.Document.Url.Exists())
      {
        if (sequencePoint.Document.Origin != DebugDataOrigin.None)
        {
          if (!stepOutFlag)
            return StepHandleResult.StepOut;
          return StepHandleResult.StepInto;
        }
        if (!mySession.Options.EnableExternalSourceDebug)
        {
          myLogger.Trace($"Current location doesn't exist: {sequencePoint.Document.Url}, ignoring missing source file locations and external source debug is disabled");
          if (!stepOutFlag)
            return StepHandleResult.StepOut;
          return StepHandleResult.StepInto;
        }
        // For a known module whose symbols check returns false, it retries with image and metadata
        // symbols; the stop stays only if that gives a sequence point with an existing file.
        if (moduleInfo != null && !moduleInfo.Symbols.DecompiledSourcesEnabled())
        {
          var metadataSequencePoint = frame.GetSequencePoint(moduleInfo.Symbols, SymbolsSourceType.ImageAndMetadata, false);
          if (metadataSequencePoint == null || !metadataSequencePoint.Document.Url.Exists())
          {
            if (!stepOutFlag)
              return StepHandleResult.StepOut;
            return StepHandleResult.StepInto;
          }
        }
      }

      // A hidden sequence point has no source line to show, so stepping continues over it.
      if (sequencePoint.IsHidden)
      {
        myLogger.Trace("Stepping over hidden sequence points");
        return StepHandleResult.StepOver;
      }

      return StepHandleResult.None;
    }

    public bool TryStepOut(CorStepContext context) => false;

    private SymbolsSourceType GetSymbolsTypeForStep(
      bool isExternalSourceDebugEnabled,
      CorDebugStepReason stepReason)
    {
      // AllSyms is chosen only for return or call stops with external source debugging on; for
      // example a normal step stop, or any stop with the option off, uses PdbFile.
      if ((stepReason == CorDebugStepReason.STEP_RETURN || stepReason == CorDebugStepReason.STEP_CALL) & isExternalSourceDebugEnabled)
        return SymbolsSourceType.AllSyms;
      return SymbolsSourceType.PdbFile;
    }
  }
}
