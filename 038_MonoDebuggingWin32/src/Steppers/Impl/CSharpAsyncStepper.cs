/*
 * Extends step into, over and out for C# async methods. TryStep uses the method's async stepping
 * information (paired yield and resume offsets plus resume methods) in one of two ways: it cuts
 * the step range at an await, or it sets a function breakpoint at the resume offset. At the end of
 * a state machine's MoveNext, and on step out, it instead makes the debuggee's Task notify on wait
 * completion, then breaks in NotifyDebuggerOfWaitCompletion. TryHandleBreakpoint consumes these
 * one-shot breakpoints and restarts a normal step. Every success path resumes the target with
 * ContinueWithTimeStamp and returns true, while false leaves the step to other handlers.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.Evaluation.ExpressionEvaluator;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Utils;
using TypeSystem;
using TypeSystem.KnownTypes;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CSharpAsyncStepper : IBreakpointHandler, IAdditionalStepper<ICorDebugThread, CorStepContext>, IStepHandler<ICorDebugThread, CorAfterStepState, CorStepContext>
  {
    private readonly CorDebuggerSession mySession;
    private readonly CorStepper myCorStepper;
    private readonly ILogger myLogger;

    /// <summary>
    /// Set in TryStep when paused at a resume point and cleared by TryHandleBreakpoint when hit;
    /// setting a new one overwrites the field.
    /// </summary>
    private ICorDebugFunctionBreakpoint myAsyncResumeBreakpoint;
    /// <summary>
    /// Set by SetNotifyDebuggerOfWaitCompletionBreakpoint and cleared by TryHandleBreakpoint,
    /// making it one-shot.
    /// </summary>
    private ICorDebugFunctionBreakpoint myTaskNotifyWaitBreakpoint;

    public int Priority { get; } = 100;

    public CSharpAsyncStepper(CorDebuggerSession session, CorStepper corStepper, ILogger logger)
    {
      mySession = session;
      myCorStepper = corStepper;
      myLogger = logger;
    }

    private bool TryStep(CorStepContext stepContext, bool isInto)
    {
      var info = stepContext.Method?.AsyncMethodSteppingInformation;
      // Without a current sequence point there is no range to adjust, so async handling is not
      // attempted.
      if (!stepContext.CurrentSequencePoint.HasValue)
        return false;
      var range = stepContext.CurrentSequencePoint.Value;
      if (info != null)
      {
        // YieldOffsets, ResumeOffsets and ResumeMethods are indexed together, one entry per await.
        for (var i = 0; i < info.YieldOffsets.Length; i++)
        {
          var yieldOffset = info.YieldOffsets[i];
          var resumeOffset = info.ResumeOffsets[i];
          // An await applies only if its yield lies inside the current sequence point and its
          // resume is not behind the current IL offset. Example: with range [10,30), current
          // offset 12, yield 20 and resume 40, the await applies, the range is cut to [10,20), and
          // the step stops at the yield rather than running through the await.
          if (yieldOffset >= range.startOffset && yieldOffset < range.endOffset && resumeOffset >= stepContext.CurrentIlOffset)
          {
            if (yieldOffset > (long) stepContext.CurrentIlOffset)
            {
              range.endOffset = (uint) yieldOffset;
              stepContext.Stepper.StepRange(isInto, new[] { range });
              mySession.ThreadsManager.ContinueWithTimeStamp();
              return true;
            }
            else
            {
              // at resume offset, continue to real resume function using function breakpoint instead of token breakpoint
              // since token breakpoint doesn't work with edit and continue
              var resumeMethodToken = info.ResumeMethods[i];
              // Being already at this resume offset in the resume method itself means execution
              // has resumed, so no breakpoint is set and the normal path continues.
              if (resumeOffset != stepContext.CurrentIlOffset || resumeMethodToken.Value != stepContext.MethodToken)
              {
                var resumeMethod = stepContext.Module?.GetFunctionFromToken(resumeMethodToken.Value);
                var resumeCode = resumeMethod?.GetILCode();
                if (resumeCode != null)
                {
                  // The breakpoint goes at the resume IL offset inside the resume method, so the
                  // step continues when the awaited work completes.
                  resumeCode.CreateBreakpoint((uint) resumeOffset, out myAsyncResumeBreakpoint).AssertSucceeded("Can't set resume breakpoint");
                  myAsyncResumeBreakpoint.Activate(true);
                  mySession.ThreadsManager.ContinueWithTimeStamp();
                  return true;
                }
              }
            }
          }
        }
      }
      // A range ending at uint.MaxValue inside a state machine MoveNext would step out into the
      // builder, so the wait-completion route is tried instead.
      if (range.endOffset == uint.MaxValue && stepContext.Function.IsStateMachineMoveNextMethod(mySession) &&
          SetNotifyDebuggerOfWaitCompletionBreakpoint(stepContext.Thread, stepContext.Process))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A null function yields false; outside a MoveNext the ordinary step out is left to other
    /// steppers.
    /// </summary>
    public bool TryStepOut(CorStepContext stepContext)
    {
      var function = stepContext.Function;
      if (function == null)
        return false;
      return function.IsStateMachineMoveNextMethod(mySession) && SetNotifyDebuggerOfWaitCompletionBreakpoint(stepContext.Thread, stepContext.Process);
    }

    /// <summary>
    /// Walks from the top frame's `this` (the state machine) to its `&lt;&gt;t__builder` field. It
    /// accepts only AsyncTaskMethodBuilder or its generic form, takes the builder's
    /// ObjectIdForDebugger value, and on that Task invokes SetNotificationForWaitCompletion(true)
    /// in the debuggee. It then sets an entry breakpoint on Task.NotifyDebuggerOfWaitCompletion.
    /// Evaluator failures are traced and any other exception is logged as an error; both return
    /// false without resuming.
    /// </summary>
    private bool SetNotifyDebuggerOfWaitCompletionBreakpoint(ICorDebugThread thread, ICorDebugProcess process)
    {
      try
      {
        var corFrame = (IStackFrame<ICorDebugFrame>) mySession.ThreadsManager.GetThread(thread).CallStack.TopFrame;
        // Target invocation is allowed because SetNotificationForWaitCompletion runs code in the
        // debuggee.
        var options = mySession.Options.EvaluationOptions.CloneWith(ops => ops.AllowTargetInvoke = true);
        var frame = mySession.ThreadsManager.GetThread(thread).CallStack.TopFrame;
        if (frame == null)
          return false;
        var physicalAdapter = ((IStackFrameInternal) frame).PhysicalAdapter;
        var fetchOptions = frame.DebuggerSession.EvaluationOptions.AllowFullInvokes();
        var thisValue = physicalAdapter.GetThis() as IValueReference<ICorValue>;
        var objectRole = thisValue?.GetExactPrimaryRoleSafe(fetchOptions);
        var asyncTaskMethodBuilderField = objectRole?.GetInstanceFieldReference("<>t__builder");
        var taskBuilderObject = asyncTaskMethodBuilderField?.AsObjectSafe(fetchOptions);
        var builderType = taskBuilderObject?.Type;
        // A null builder fails both comparisons and returns false. For the non-generic builder the
        // first test is false, so GetGenericTypeDefinition is not called.
        if (builderType?.FullName != typeof(AsyncTaskMethodBuilder).FullName &&
            builderType?.GetGenericTypeDefinition().FullName != typeof(AsyncTaskMethodBuilder<>).FullName)
        {
          return false;
        }
        var objectIdForDebugger = taskBuilderObject.GetInstancePropertyReference("ObjectIdForDebugger");
        if (objectIdForDebugger == null)
          return false;
        var objectIdForDebuggerValue = objectIdForDebugger.GetValue(frame.DebuggerSession.EvaluationOptions);
        ((TypeUniverseBase<ICorValue>) mySession.TypeUniverse).KnownTypes.ForDomain(frame.GetAppDomainId()).GetTaskType().Instance(frame, options, objectIdForDebuggerValue).SetNotificationForWaitCompletion(isTrue: true).Call(frame, options);
        var taskType = ((CorReifiedType) ((TypeUniverseBase<ICorValue>) mySession.TypeUniverse).KnownTypes.ForDomain(frame.GetAppDomainId()).GetTaskType().ReifiedType).CorType;
        var module = taskType.GetCorTypeModule(mySession, corFrame.GetCorAppDomain());
        var metadataType = taskType.GetMetadataType(mySession);
        // The method is chosen by name only, taking the first match on the Task type's metadata.
        var method = metadataType.GetTypeInfoForMetadataType()?.GetMethods().FirstOrDefault(m => m.Name == "NotifyDebuggerOfWaitCompletion");
        if (method == null)
          return false;
        // This overload has no IL offset, so the breakpoint is placed on the function itself.
        module.GetFunctionFromToken(method.Token.Value).CreateBreakpoint(out myTaskNotifyWaitBreakpoint).AssertSucceeded("Can't activate task wait breakpoint");
        myTaskNotifyWaitBreakpoint.Activate(true);
        mySession.ThreadsManager.ContinueWithTimeStamp();
        return true;
      }
      catch (Mono.Debugging.Evaluation.EvaluatorException evaluatorException)
      {
        myLogger.Trace($"Failed to make invocation in SetNotifyDebuggerOfWaitCompletionBreakpoint: {evaluatorException.Message}");
        return false;
      }
      catch (Exception ex)
      {
        myLogger.Error(ex, "Exception in SetNotifyDebuggerOfWaitCompletionBreakpoint()");
        return false;
      }
    }

    public bool TryHandleBreakpoint(ICorDebugThread thread, ICorDebugBreakpoint breakpoint)
    {
      // Breakpoints are matched by reference against the stored fields, and each is deactivated
      // and cleared before use so it fires only once.
      if (breakpoint == myAsyncResumeBreakpoint)
      {
        myAsyncResumeBreakpoint.Activate(false);
        myAsyncResumeBreakpoint = null;
        var activeFrame = thread.GetActiveFrame();
        var method = activeFrame?.GetFunction().GetSymbolMethod(mySession, false);
        if (method == null)
          return false;
        var point = activeFrame.GetSequencePoint(suppressDuplicatePoints: true, mySession);
        // Landing on a visible sequence point returns false so the stop is reported; on a hidden
        // point a step over moves on to user code.
        if (point == null || !point.IsHidden)
          return false;
        myCorStepper.StepOver(CorStepContext.CreateStepContext(mySession, thread, myCorStepper.GetTempStepper(thread)));
        return true;
      }
      if (breakpoint == myTaskNotifyWaitBreakpoint)
      {
        myTaskNotifyWaitBreakpoint.Activate(false);
        myTaskNotifyWaitBreakpoint = null;
        // A temporary stepper steps into from the wait-completion notification so the user's step
        // continues from there.
        myCorStepper.StepInto(CorStepContext.CreateStepContext(mySession, thread, myCorStepper.GetTempStepper(thread)));
        return true;
      }
      return false;
    }

    /// <summary>
    /// A completed step that lands in a method marked AsyncStateMachine (an async entry point) is
    /// stepped into across its whole body, so stepping continues into the state machine.
    /// </summary>
    public bool TryStepComplete(CorAfterStepState state)
    {
      var threadSteppingState = myCorStepper.GetSteppingState(state.Thread.Thread);
      var methodInfo = state.MethodInfo;
      if (methodInfo == null)
      {
        return false;
      }
      if (!methodInfo.Method.HasAttributeOfTypes(typeof(AsyncStateMachineAttribute)))
      {
        return false;
      }
      var message = $"{methodInfo} is async entry point";
      myLogger.Trace(message);

      // Debugger-hidden code is stepped inside only when this stop came from a call (STEP_CALL).
      threadSteppingState.StepInsideDebuggerHidden = state.StepReason == CorDebugStepReason.STEP_CALL;
      // The range 0 to uint.MaxValue covers the whole method.
      state.Stepper.StepRange(isInto: true, new[] {new COR_DEBUG_STEP_RANGE(){startOffset = 0, endOffset = uint.MaxValue}});
      mySession.ThreadsManager.ContinueWithTimeStamp();
      return true;
    }

    public bool TryStepInto(CorStepContext stepContext) => TryStep(stepContext, isInto: true);

    public bool TryStepOver(CorStepContext stepContext) => TryStep(stepContext, isInto: false);
  }
}
