/*
 * Captures the values returned by calls the user steps over or out of, so they can be shown next
 * to the frame's locals. Before a step out, or the first step over after a reset, it places
 * breakpoints at the native offsets where each call's return value is live, either in the stepped
 * range or in the caller, and records the stepping thread. When one of those breakpoints fires on
 * that thread, TryHandleBreakpoint reads the value through ICorDebugILFrame3. It stores the value
 * in a holder with a task that resolves a display name, then resumes the process.
 * GetAdditionalLocals turns the collected holders into value entities, and ClearReturnValueInfo
 * deactivates the breakpoints, disposes the holders and re-arms the first-step flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using JetBrains.Threading;
using JetBrains.UI.Interop;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Breakpoints;
using Mono.Debugging.Win32.CallStacks;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  /// <summary>
  /// Acts as a step listener, an early breakpoint handler and an additional-values provider at
  /// once; all three roles share the breakpoint list, the collected values and the stepping thread
  /// below.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class ReturnValueManager : IStepListener<ICorThread, CorStepContext>, IEarlyBreakpointHandler, IAdditionalValuesProvider
  {
    private readonly IExpressionRangeProvider myExpressionRangeProvider;
    private readonly IValueRoleFactory<ICorValue> myValueRoleFactory;
    private readonly CorDebuggerSession mySession;
    private readonly ILogger myLogger;
    private readonly IValueServicesFacade<ICorValue> myServicesFacade;
    private readonly CorSmartStepIntoProvider mySmartStepIntoProvider;

    /// <summary>
    /// Every breakpoint created by SetReturnValueBreakpoints, matched by reference in
    /// TryHandleBreakpoint; entries stay until ClearReturnValueInfo deactivates and removes them.
    /// </summary>
    private readonly List<ReturnValueBreakpoint> myReturnValueBreakpoints = new List<ReturnValueBreakpoint>();
    /// <summary>
    /// Values captured so far, in hit order; GetAdditionalLocals yields them in this same order.
    /// </summary>
    private readonly List<ReturnValueAsyncHolder> myCollectedReturnValues = new List<ReturnValueAsyncHolder>();
    /// <summary>
    /// Single-slot cache of expression call sites for the most recent source range, shared by all
    /// pending name lookups.
    /// </summary>
    private readonly ReturnValueCacheEntry myLastExpressionList = new ReturnValueCacheEntry();
    /// <summary>
    /// Thread that set the breakpoints; hits and locals requests from any other thread are ignored.
    /// Null after ClearReturnValueInfo.
    /// </summary>
    private ICorThread mySteppingThread;
    private List<IAdditionalDebuggerHiddenProvider> myDebuggerHiddenProviders;

    /// <summary>
    /// Only the first step over after a reset sets breakpoints; SetReturnValueBreakpointsOver
    /// clears this and ClearReturnValueInfo sets it back.
    /// </summary>
    private bool myFirstStep = true;
    private List<IReturnValueFilter> myReturnValueFilters;

    /// <summary>
    /// Null session options count as disabled, so no breakpoints are set and no values are
    /// produced.
    /// </summary>
    public bool IsEnabled => mySession.DebugKind != DebugKind.MinimumRequired && (mySession.Options?.ShowReturnValues ?? false);

    /// <summary>
    /// Milliseconds each holder waits for its name task before giving up with a default
    /// FunctionCallInfo.
    /// </summary>
    private int HostRequestTimeOut => mySession.NotNull("mySession").Options.NotNull("Options != null").ReturnValuesTimeout;

    public ReturnValueManager(
      IExpressionRangeProvider expressionRangeProvider,
      IValueRoleFactory<ICorValue> valueRoleFactory,
      CorDebuggerSession session,
      ILogger logger,
      IValueServicesFacade<ICorValue> servicesFacade,
      CorSmartStepIntoProvider smartStepIntoProvider)
    {
      myExpressionRangeProvider = expressionRangeProvider;
      myValueRoleFactory = valueRoleFactory;
      mySession = session;
      myLogger = logger;
      myServicesFacade = servicesFacade;
      mySmartStepIntoProvider = smartStepIntoProvider;
    }

    [Injected]
    protected internal IEnumerable<IAdditionalDebuggerHiddenProvider> DebuggerHiddenProviders
    {
      get => myDebuggerHiddenProviders;
      // Materialized once so later loops don't re-enumerate the injected sequence.
      protected set => myDebuggerHiddenProviders = value.ToList();
    }

    [Injected]
    protected internal IEnumerable<IReturnValueFilter> ReturnValueFilters
    {
      get => myReturnValueFilters;
      protected set => myReturnValueFilters = value.ToList();
    }

    /// <summary>
    /// Lazy iterator: nothing runs until enumerated. Values are offered only for frames on the
    /// stepping thread. A holder whose resolved smart-step-into element is hidden is skipped, while
    /// one whose lookup timed out (default info, null element) is still shown.
    /// </summary>
    public IEnumerable<IValueEntity> GetAdditionalLocals(IStackFrame frame, Lifetime lifetime)
    {
      if (!IsEnabled)
        yield break;

      var activeFrame = frame.CorFrame().GetCorDebugFrame();
      var corDebugThread = activeFrame?.GetChain().GetThread();
      if (corDebugThread == null)
        yield break;

      // Wrapped so it can be compared with mySteppingThread, which holds the same wrapper type.
      var corDebugThread1 = CorThread.Create(corDebugThread);
      if (!Equals(mySteppingThread, corDebugThread1))
        yield break;

      // The trace cookie spans the whole enumeration and ends when the caller finishes or disposes
      // the iterator.
      using var _ = myLogger.WhenTrace().StopwatchCookie("Collect return values");
      foreach (var returnValueAsync in myCollectedReturnValues)
      {
        // May block up to HostRequestTimeOut waiting on the name task; the lifetime is passed as
        // the cancellation token.
        var functionCallInfo = returnValueAsync.TryGetFunctionCallInfo(lifetime);
        if (functionCallInfo.SmartStepIntoElement is { IsHidden: true })
          continue;

        // A new reference is built on each enumeration, so for value types the factory copy is
        // made again per reference.
        var valueReference = new ReturnValueReference(returnValueAsync, frame, myValueRoleFactory);
        yield return valueReference.ToValue(myServicesFacade);
      }
    }

    public void BeforeStepInto(CorStepContext stepContext)
    {
    }

    /// <summary>
    /// Step out: breakpoints go into the caller, starting at its current IL offset, and only the
    /// first call instruction found there is used.
    /// </summary>
    public void BeforeStepOut(CorStepContext stepContext)
    {
      if (!IsEnabled)
        return;
      if (stepContext.Frame != null)
        SetReturnValueBreakpointsOut(stepContext.Thread, stepContext.Frame);
    }

    /// <summary>
    /// Needs a known sequence point range; only the first step over since the last
    /// ClearReturnValueInfo sets breakpoints.
    /// </summary>
    public void BeforeStepOver(CorStepContext stepContext)
    {
      if (!IsEnabled)
        return;
      var activeframe = stepContext.Frame;
      if (activeframe == null)
        return;
      var thread = stepContext.Thread;
      if (stepContext.SequencePointRange.HasValue && myFirstStep)
        SetReturnValueBreakpointsOver(thread, activeframe, stepContext.SequencePointRange.Value.ToCorStepRange());
    }

    public void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo)
    {
    }

    public void OnDebuggerBreak()
    {
    }

    /// <summary>
    /// Returns true when the hit breakpoint is one of ours and has been consumed, with the process
    /// resumed here; a hit on another thread is resumed without reading a value. No match, a
    /// missing active frame, or a callee hidden from stepping returns false and leaves the event to
    /// other handlers. A hidden callee first lets the loop check the remaining breakpoints.
    /// </summary>
    bool IEarlyBreakpointHandler.TryHandleBreakpoint(ICorThread thread, ICorDebugBreakpoint breakpoint)
    {
      if (!IsEnabled)
        return false;

      foreach (var retValBreakpoint in myReturnValueBreakpoints)
      {
        try
        {
          if (retValBreakpoint.Breakpoint != breakpoint)
            continue;
          if (!Equals(thread, mySteppingThread))
          {
            myLogger.WhenTrace()?.Log("Return value breakpoint was hit on thread {0} but initial stepping thread was {1}. Skipping.", thread.ThreadId, mySteppingThread?.ThreadId ?? -1L);
            mySession.ThreadsManager.ContinueWithTimeStamp();
            return true;
          }

          // The breakpoint lives in the calling function's native code, so the active frame is
          // that caller.
          var activeFrame = thread.CorDebugThread.GetActiveFrame();
          if (activeFrame == null)
            break;

          // Module, symbols and metadata all come from the function holding the breakpoint, i.e.
          // the caller.
          var callerFunction = retValBreakpoint.Breakpoint.GetFunction();
          var module = callerFunction.GetModule();
          var moduleSymbols = mySession.GetModuleSymbols(module);
          var metadataForModule = mySession.GetMetadataForModule(module);
          var method = retValBreakpoint.GetMethod(metadataForModule);
          if (MetadataUtil.IsHiddenInStepping(method, myDebuggerHiddenProviders))
            continue;
          var functionNameFromMetadata = retValBreakpoint.GetFunctionName(method);

          // Called without awaiting: the async method runs synchronously up to its first
          // incomplete await. Symbol lookups therefore happen here while the thread is stopped,
          // and only the expression-range request may finish later.
          var functionNameTask = TryGetFunctionInfoAsync(callerFunction, moduleSymbols, SymbolsSourceType.MetadataAndSymbols, retValBreakpoint, functionNameFromMetadata);
          try
          {
            // Failures while reading the value are logged as warnings here; the outer catch only
            // sees errors from the metadata and symbol lookups.
            UpdateReturnValues(activeFrame, retValBreakpoint, functionNameFromMetadata, functionNameTask);
          }
          catch (Exception ex)
          {
            myLogger.Warn(ex, "Get return value failed");
          }
        }
        catch (Exception ex)
        {
          myLogger.Error(ex, "Failed to update return values");
        }

        // Reached also after a caught exception, so a matching breakpoint on the stepping thread
        // resumes the process either way.
        mySession.ThreadsManager.ContinueWithTimeStamp();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Stores one holder per hit unless a filter hides the value. Null references are kept as they
    /// are and other objects through a strong handle. Value types and primitives are kept through a
    /// factory that later allocates a new object of the same class and copies the value into it.
    /// Any other element type throws, which the caller logs.
    /// </summary>
    private void UpdateReturnValues(ICorDebugFrame frame, ReturnValueBreakpoint retValBreakpoint, string functionNameFromMetadata, Task<FunctionCallInfo> functionNameTask)
    {
      ICorDebugClass corDebugClass = null;

      // The IL offset recorded with the breakpoint selects which call's return value is requested
      // from the frame.
      frame.QIStrong<ICorDebugILFrame3>().GetReturnValueForILOffset(retValBreakpoint.IlOffset, out var returnValue).AssertSucceeded();

      foreach (var filter in myReturnValueFilters)
      {
        if (filter.IsHidden(returnValue))
          return;
      }

      // A null reference has nothing to hold or copy, so the raw value is stored directly.
      if (returnValue.QI<ICorDebugReferenceValue>()?.IsNull() == true)
      {
        var valueAsyncHolder = new ReturnValueAsyncHolder(functionNameFromMetadata, functionNameTask, returnValue, myLogger, HostRequestTimeOut);
        myCollectedReturnValues.Add(valueAsyncHolder);
      }
      else
      {
        // When a strong handle is available it is stored instead of the raw value; Dispose later
        // releases it through ICorDebugHandleValue.
        var strongHandleValue = returnValue.GetStrongHandleValue();
        Func<ICorDebugValue> maybeFactory = null;
        if (strongHandleValue != null)
        {
          returnValue = strongHandleValue.QIStrong<ICorDebugValue>();
        }
        else
        {
          var valueType = returnValue.Type();
          var exactType = returnValue.GetExactType();
          // Value types use their exact class; primitives resolve their class in the stepping
          // thread's app domain, giving the factory a class to allocate.
          if (valueType == CorElementType.ELEMENT_TYPE_VALUETYPE)
            corDebugClass = exactType.GetClass();
          else if (valueType.IsPrimitive())
            corDebugClass = exactType.GetCorTypeClass(mySession, mySteppingThread.CorDebugThread.GetAppDomain());
          else
            throw new ArgumentOutOfRangeException();

          // The value is cleared so the holder takes the factory path. The factory captures the
          // original and allocates and copies without a constructor only when GetValue first asks
          // for it.
          var copy = returnValue;
          returnValue = null;
          maybeFactory = () =>
          {
            var corDebugValue = mySession.NewObjectNoCtor(corDebugClass, mySteppingThread, null);
            copy.CopyTo(corDebugValue.Unwrap(null), false);
            return corDebugValue;
          };
        }

        var valueAsyncHolder = new ReturnValueAsyncHolder(functionNameFromMetadata, functionNameTask, returnValue, myLogger, HostRequestTimeOut, maybeFactory);
        myCollectedReturnValues.Add(valueAsyncHolder);
      }
    }

    /// <summary>
    /// Falls back to the metadata name when symbols are missing or the call lies in a hidden
    /// sequence point. Example: with sequence points at offsets 0, 6 and 14 and a call at IL offset
    /// 10, the point at 6 is chosen, being the last whose offset is not past the call.
    /// </summary>
    private async Task<FunctionCallInfo> TryGetFunctionInfoAsync(ICorDebugFunction callerFunction, IModuleSymbols moduleSymbols, SymbolsSourceType symbolsSourceType, [NotNull] ReturnValueBreakpoint retValBreakpoint, [NotNull] string functionName)
    {
      if (moduleSymbols == null)
        return new FunctionCallInfo(functionName, null, null);

      var token = callerFunction.GetToken();
      var managedSymbolMethod = moduleSymbols.GetMethod(token, symbolsSourceType);
      var sequencePoint = managedSymbolMethod?.SequencePoints.LastOrDefault(x => x.Offset <= retValBreakpoint.IlOffset);
      if (sequencePoint == null || sequencePoint.IsHidden)
        return new FunctionCallInfo(functionName, null, null);

      var smartStepIntoElement = await TrySmartStepIntoElement(retValBreakpoint, sequencePoint);
      return new FunctionCallInfo(functionName, smartStepIntoElement, sequencePoint);
    }

    /// <summary>
    /// Returns a path only when the document has a checksum, exists on the debug machine and its
    /// hash matches, so expression ranges are never computed from a mismatching source file; null
    /// otherwise.
    /// </summary>
    private string TryGetRealPath(IManagedSequencePoint sequencePoint)
    {
      var userDebugPath = sequencePoint.Document.Url.ResolveUserPathOrConvertUrl();
      var path = userDebugPath.Path;
      if (path.IsNullOrEmpty())
        return null;
      var sourceCheckSum = sequencePoint.Document.Checksum;
      if (sourceCheckSum == null || !userDebugPath.ExistsOnDebugMachine() || !mySession.HashChecker.CheckHash(VirtualFileSystemPath.TryParse(path, InteractionContext.Local), sourceCheckSum))
        return null;
      return path;
    }

    /// <summary>
    /// Finds the smart-step-into element for the call at the breakpoint's IL offset, after
    /// customizing elements from cached or freshly computed call sites; null when no elements exist
    /// or none sits at that offset.
    /// </summary>
    [ItemCanBeNull]
    private async Task<SmartStepIntoElement> TrySmartStepIntoElement(ReturnValueBreakpoint retValBreakpoint, IManagedSequencePoint sequencePoint)
    {
      var callerFunction = retValBreakpoint.CallerFunction;
      var managedSymbolMethod = mySession.GetModuleSymbols(callerFunction.GetModule())?.GetMethod(callerFunction.GetToken(), SymbolsSourceType.MetadataAndSymbols);
      var smartStepIntoElements = mySmartStepIntoProvider.GetSmartStepIntoElements(callerFunction, managedSymbolMethod, retValBreakpoint.IlOffset);
      if (smartStepIntoElements == null)
        return null;

      // The cached list is used only when its key matches this sequence point; otherwise the
      // expression-range provider is queried through the cache.
      var expressions = myLastExpressionList.TryGetExpressionList(sequencePoint) ?? await UpdateExpressionListAsync(sequencePoint);
      SmartStepIntoProvider.CustomizeSmartStepIntoElements(smartStepIntoElements, expressions);
      return smartStepIntoElements.FirstOrDefault(element => element.Offset == retValBreakpoint.IlOffset);
    }

    /// <summary>
    /// Returns null without querying the provider when TryGetRealPath rejects the source file.
    /// </summary>
    private async Task<IReadOnlyList<ExpressionCallSite>> UpdateExpressionListAsync(IManagedSequencePoint sequencePoint)
    {
      var path = this.TryGetRealPath(sequencePoint);
      if (path.IsNullOrEmpty())
        return null;
      var expressionList = await myLastExpressionList.GetOrUpdateAsync(path, sequencePoint.StartLine, sequencePoint.StartColumn, sequencePoint.EndLineOrStartLineIfInvalid(), sequencePoint.EndColumnOrMaxValue(), myExpressionRangeProvider);
      return expressionList;
    }

    /// <summary>
    /// Clears myFirstStep before anything can fail, so a failed attempt is not retried on later
    /// steps before the next reset.
    /// </summary>
    private void SetReturnValueBreakpointsOver(ICorThread corDebugThread, ICorFrame activeframe, COR_DEBUG_STEP_RANGE range)
    {
      myFirstStep = false;
      try
      {
        var function = activeframe.GetFunction();
        var nativeCode = function.GetNativeCode().QIStrong<ICorDebugCode3>();
        var list = function.EnumerateILInstructions(range.startOffset, range.endOffset).ToList();
        // A range ending in ret leaves the frame, so return values are caught in the caller as on
        // a step out; otherwise every call in the range gets breakpoints.
        if (IsSteppingOverReturn(range, list))
          SetReturnValueBreakpointsOut(corDebugThread, activeframe);
        else
          SetReturnValueBreakpoints(corDebugThread, list, function, nativeCode);
      }
      catch (Exception ex)
      {
        myLogger.Warn(ex, "Failed to set return value breakpoints (over)");
      }
    }

    /// <summary>
    /// An end offset of uint.MaxValue means the range runs to the end of the method and counts as
    /// returning. Example: a range whose last decoded instruction is ret yields true; the same
    /// range ending in a call yields false; an empty list yields false.
    /// </summary>
    private static bool IsSteppingOverReturn(COR_DEBUG_STEP_RANGE range, List<Instruction> instructions)
    {
      if (range.endOffset != uint.MaxValue)
      {
        var instruction = instructions.LastOrDefault();
        return instruction != null && instruction.Code == Opcodes.Ret;
      }
      return true;
    }

    /// <summary>
    /// Scans from the caller's current IL offset to the end of its method, but onlyFirst keeps just
    /// the first call found. A caller that is not an IL frame means nothing is set.
    /// </summary>
    private void SetReturnValueBreakpointsOut(ICorThread corDebugThread, ICorFrame currentFrame)
    {
      try
      {
        var icorIlFrame = currentFrame.GetCallerSafe() as ICorIlFrame;
        if (icorIlFrame == null)
          return;
        var ip = icorIlFrame.GetIPAndMappingResult().IP;
        var function = icorIlFrame.GetFunction();
        var nativeCode = function.GetNativeCode().QIStrong<ICorDebugCode3>();
        SetReturnValueBreakpoints(corDebugThread, ip, uint.MaxValue, function, nativeCode, true);
      }
      catch (Exception ex)
      {
        myLogger.Warn(ex, "Failed to set return value breakpoints (out)");
      }
    }

    /// <summary>
    /// Resets all stepping state; an exception is logged, and the steps after the failing one are
    /// not carried out.
    /// </summary>
    internal void ClearReturnValueInfo()
    {
      try
      {
        // Invalidating bumps the cache timestamp, so expression lookups still in flight discard
        // their results.
        myLastExpressionList.Invalidate();

        foreach (var breakpoint in myReturnValueBreakpoints)
          breakpoint.Breakpoint.Activate(false);
        myReturnValueBreakpoints.Clear();

        foreach (var returnValueAsync in myCollectedReturnValues)
          returnValueAsync.Dispose();
        myCollectedReturnValues.Clear();

        mySteppingThread = null;
        myFirstStep = true;
      }
      catch (Exception ex)
      {
        myLogger.Error(ex, "Failed to ClearReturnValueInfo");
      }
    }

    /// <summary>
    /// Overload that decodes the IL range into instructions first.
    /// </summary>
    private void SetReturnValueBreakpoints(ICorThread corDebugThread, uint start, uint end, ICorDebugFunction function, ICorDebugCode3 nativeCode, bool onlyFirst = false)
    {
      var instructions = function.EnumerateILInstructions(start, end);
      SetReturnValueBreakpoints(corDebugThread, instructions, function, nativeCode, onlyFirst);
    }

    /// <summary>
    /// Records the stepping thread, then for each call, calli or callvirt asks the native code
    /// where the return value is live. It creates and activates a breakpoint at each such offset
    /// and records it with the call's IL offset. With onlyFirst the scan stops at the first call
    /// instruction, even if its lookup failed.
    /// </summary>
    private void SetReturnValueBreakpoints(ICorThread corDebugThread, IEnumerable<Instruction> instructions, ICorDebugFunction function, ICorDebugCode3 nativeCode, bool onlyFirst = false)
    {
      mySteppingThread = corDebugThread;

      foreach (var instruction in instructions)
      {
        uint live;
        if (instruction.Code.Value == OpcodeValue.Call || instruction.Code.Value == OpcodeValue.Calli || instruction.Code.Value == OpcodeValue.Callvirt)
        {
          // Buffer for up to 8 native offsets; live receives how many were returned.
          var maxLiveCount = new uint[8];
          if (nativeCode.GetReturnValueLiveOffset((uint)instruction.Offset, 8U, out live, maxLiveCount).FAILED())
          {
            if (onlyFirst)
              break;
            continue;
          }
          for (var index = 0; index < live; ++index)
          {
            nativeCode.QueryInterface<ICorDebugCode>().CreateBreakpoint(maxLiveCount[index], out var ppBreakpoint);
            ppBreakpoint.Activate(true);
            // Direct calls record their metadata token as the target; calli has no token operand,
            // so 0 is recorded.
            var callTarget = instruction.Code.Value == OpcodeValue.Call || instruction.Code.Value == OpcodeValue.Callvirt ? ((MetadataToken)instruction.Operand).Value : 0U;
            myReturnValueBreakpoints.Add(new ReturnValueBreakpoint(ppBreakpoint, (uint)instruction.Offset, callTarget, function));
          }

          if (onlyFirst)
            break;
        }
      }
    }

    /// <summary>
    /// Name, call site and smart-step-into match for one return value; default(FunctionCallInfo),
    /// returned on timeout or failure, has all three null.
    /// </summary>
    public readonly struct FunctionCallInfo(string metadataName, [CanBeNull] SmartStepIntoElement smartStepIntoElement, [CanBeNull] IManagedSequencePoint callPlace)
    {
      /// <summary>
      /// Prefers the smart-step-into element's expression text and falls back to the metadata name
      /// when there is no element.
      /// </summary>
      [CanBeNull] public string Presentation { get; } = smartStepIntoElement?.ExpressionText ?? metadataName;
      [CanBeNull] public IManagedSequencePoint CallPlace { get; } = callPlace;
      public SmartStepIntoElement SmartStepIntoElement { get; } = smartStepIntoElement;

      public void Deconstruct(out string presentation, out SmartStepIntoElement smartStepIntoElement, out IManagedSequencePoint callPlace)
      {
        presentation = Presentation;
        callPlace = CallPlace;
        smartStepIntoElement = SmartStepIntoElement;
      }
    }

    /// <summary>
    /// Holds one captured value, either as Value (null reference or strong handle) or as
    /// ValueFactory (value types and primitives), plus the pending name task. UpdateReturnValues
    /// always fills exactly one of the two.
    /// </summary>
    internal class ReturnValueAsyncHolder(string functionNameFromMetadata, Task<FunctionCallInfo> functionCallInfoTask, ICorDebugValue value, ILogger logger, int hostRequestTimeOut, Func<ICorDebugValue> factory = null) : IDisposable
    {
      public string FunctionNameFromMetadata { get; } = functionNameFromMetadata;
      private readonly ILogger myLogger = logger;
      private readonly int myHostRequestTimeOut = hostRequestTimeOut;
      [CanBeNull] public readonly Func<ICorDebugValue> ValueFactory = factory;
      [CanBeNull] public ICorDebugValue Value { get; } = value;
      private readonly Task<FunctionCallInfo> myFunctionCallInfoTask = functionCallInfoTask;

      /// <summary>
      /// Waits up to the timeout in milliseconds; on timeout or any failure except cancellation
      /// returns default, while cancellation propagates to the caller.
      /// </summary>
      public FunctionCallInfo TryGetFunctionCallInfo(CancellationToken token)
      {
        try
        {
          using (PerfStatCookie.MeasureScope("TryGetFunctionCallInfo"))
          {
            if (!myFunctionCallInfoTask.Wait(myHostRequestTimeOut, token))
              return default;
            return myFunctionCallInfoTask.Result;
          }
        }
        catch (Exception ex) when (!ex.IsOperationCanceled())
        {
          myLogger.Error(ex, "Failed to get function name");
          return default(FunctionCallInfo);
        }
      }

      public void Dispose()
      {
        try
        {
          // Only handle values are released; COM errors on release are swallowed so
          // ClearReturnValueInfo can go on disposing the rest.
          Value.QI<ICorDebugHandleValue>()?.Dispose().AssertSucceeded();
        }
        catch (COMException)
        {
        }
      }
    }

    /// <summary>
    /// Exposes one captured value as a read-only entry named after the metadata name of the call,
    /// parented to the frame it was requested for.
    /// </summary>
    public class ReturnValueReference : IValueReference<ICorValue>, IValueReference, IDebuggerHierarchyObject
    {
      private readonly ReturnValueAsyncHolder myReturnValueAsyncHolder;
      private readonly IValueRoleFactory<ICorValue> myValueRoleFactory;
      [CanBeNull] private readonly Func<ICorDebugValue> myFactory;
      [CanBeNull] private ICorValue myValue;

      internal ReturnValueReference(ReturnValueAsyncHolder returnValueAsyncHolder, IStackFrame frame, IValueRoleFactory<ICorValue> valueRoleFactory)
      {
        myReturnValueAsyncHolder = returnValueAsyncHolder;
        OriginatingFrame = frame;
        myValueRoleFactory = valueRoleFactory;
        // A non-null stored value is wrapped at once; otherwise the factory must exist, which
        // holds because UpdateReturnValues supplies one whenever it clears the value.
        if (returnValueAsyncHolder.Value != null)
          myValue = SimpleCorValue.Create(returnValueAsyncHolder.Value);
        else
          myFactory = returnValueAsyncHolder.ValueFactory.NotNull("returnValueAsyncHolder.ValueFactory");
      }

      public string TryGetFunctionPresentation(CancellationToken token)
      {
        return myReturnValueAsyncHolder.TryGetFunctionCallInfo(token).Presentation;
      }

      public FunctionCallInfo TryGetFunctionCallInfo(CancellationToken token)
      {
        return myReturnValueAsyncHolder.TryGetFunctionCallInfo(token);
      }

      public IMetadataTypeLite DeclaredType => null;

      public string DefaultName => myReturnValueAsyncHolder.FunctionNameFromMetadata;

      public IValueRole GetPrimaryRole(IValueFetchOptions options)
      {
        return myValueRoleFactory.GetPrimaryRole(this, options);
      }

      /// <summary>
      /// The factory runs at most once per reference; the resulting copy is cached in myValue.
      /// </summary>
      public ICorValue GetValue(IValueFetchOptions options)
      {
        if (myValue != null)
          return myValue;
        return myValue = SimpleCorValue.Create(myFactory());
      }

      public bool IsWriteable => false;

      public void SetValue(ICorValue value, IValueFetchOptions options)
      {
        throw new NotSupportedException();
      }

      public ValueOriginKind OriginKind => ValueOriginKind.GenericAdditionalValues;

      public ValueFlags DefaultFlags => ValueFlags.FromStrategy;

      public IStackFrame OriginatingFrame { get; }

      public IDebuggerHierarchyObject Parent => OriginatingFrame;
    }

    /// <summary>
    /// Single-entry cache of expression call sites for one source range, guarded by locking on
    /// itself. myTimestamp counts invalidations, and an update started before an Invalidate drops
    /// its result instead of storing it under a stale key.
    /// </summary>
    private class ReturnValueCacheEntry
    {
      private long myTimestamp;
      private Entry myKey;
      private IReadOnlyList<ExpressionCallSite> myExpressionList;
      private Task<IReadOnlyList<ExpressionCallSite>> myTask;

      public ReturnValueCacheEntry()
      {
        myKey = Entry.Empty;
      }

      public void Invalidate()
      {
        lock (this)
        {
          myKey = Entry.Empty;
          myExpressionList = null;
          myTask = null;
          ++myTimestamp;
        }
      }

      public IReadOnlyList<ExpressionCallSite> TryGetExpressionList(IManagedSequencePoint sequencePoint)
      {
        var path = sequencePoint.Document.Url.ResolveUserPathOrConvertUrl().Path;
        var startLine = sequencePoint.StartLine;
        var startCol = sequencePoint.StartColumn;
        var endLine = sequencePoint.EndLine;
        var endCol = sequencePoint.EndColumn;
        var otherKey = new Entry(path, startLine, startCol, endLine, endCol);
        return TryGetExpressionList(otherKey);
      }

      private IReadOnlyList<ExpressionCallSite> TryGetExpressionList(Entry otherKey)
      {
        lock (this)
        {
          return myKey.Equals(otherKey)
            ? myExpressionList
            : null;
        }
      }

      /// <summary>
      /// Returns the stored list, or awaits an in-flight request for the same key so that
      /// concurrent lookups share one provider call; null if the key differs or nothing is pending.
      /// </summary>
      private async Task<IReadOnlyList<ExpressionCallSite>> TryGetExpressionListAsync(Entry otherKey)
      {
        Task<IReadOnlyList<ExpressionCallSite>> task;
        lock (this)
        {
          if (!myKey.Equals(otherKey))
            return null;
          var expressionList = myExpressionList;
          if (expressionList != null)
            return expressionList;
          task = myTask;
        }
        if (task == null)
          return null;
        return await task;
      }

      /// <summary>
      /// Captures the invalidation stamp first, then serves a cached or pending result for the key.
      /// Otherwise it starts the provider request, records it as pending, awaits it and stores the
      /// list. Each lock re-checks the stamp, so if Invalidate ran meanwhile the call returns null
      /// and leaves the cleared state untouched.
      /// </summary>
      public async Task<IReadOnlyList<ExpressionCallSite>> GetOrUpdateAsync(string filePath, int startLine, int startCol, int endLine, int endCol, IExpressionRangeProvider provider)
      {
        var stamp = Interlocked.Read(ref myTimestamp);
        var otherKey = new Entry(filePath, startLine, startCol, endLine, endCol);
        var expressionList = TryGetExpressionList(otherKey) ?? await TryGetExpressionListAsync(otherKey);
        if (expressionList != null)
          return expressionList;
        if (stamp != myTimestamp)
          return null;
        // Started outside the lock so the provider call does not run while the lock is held.
        var expressionListTask = provider.GetExpressionListForRangeAsync(filePath, startLine, startCol, endLine, endCol);
        lock (this)
        {
          if (stamp != myTimestamp)
            return null;
          myKey = otherKey;
          myTask = expressionListTask;
        }
        var originalExpressionList = await expressionListTask;
        lock (this)
        {
          if (stamp != myTimestamp)
            return null;
          myKey = otherKey;
          myExpressionList = originalExpressionList;
          myTask = null;
          return originalExpressionList;
        }
      }

      /// <summary>
      /// Cache key of file path plus start and end line and column; equality compares all five.
      /// </summary>
      internal readonly struct Entry(string filePath, int startLine, int startCol, int endLine, int endCol) : IEquatable<Entry>
      {
        /// <summary>
        /// Key held after construction and after every Invalidate.
        /// </summary>
        public static readonly Entry Empty = new(string.Empty, 0, 0, 0, 0);

        public readonly FileSystemPath FilePath = FileSystemPath.TryParse(filePath);
        public readonly int StartLine = startLine;
        public readonly int StartCol = startCol;
        public readonly int EndLine = endLine;
        public readonly int EndCol = endCol;

        public bool Equals(Entry other)
        {
          return object.Equals(FilePath, other.FilePath) && StartLine == other.StartLine && StartCol == other.StartCol && EndLine == other.EndLine && EndCol == other.EndCol;
        }

        public override bool Equals(object obj)
        {
          return obj is Entry other && Equals(other);
        }

        public override int GetHashCode()
        {
          // Combines the fields by multiplying by 397 and xoring, in unchecked int arithmetic.
          // Example: path hash 0, StartLine 2 and the other fields 0 give ((2*397)*397)*397 =
          // 125141546.
          return (((((FilePath?.GetHashCode() ?? 0) * 397) ^ StartLine) * 397 ^ StartCol) * 397 ^ EndLine) * 397 ^ EndCol;
        }
      }
    }
  }
}
