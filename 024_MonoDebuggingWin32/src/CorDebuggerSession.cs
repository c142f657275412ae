using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.DataFlow;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Win32.Breakpoints;
using Mono.Debugging.Win32.CorCalls;
using Mono.Debugging.Win32.Sos;
using Mono.Debugging.Win32.CorAppDomainsInfo;
using Mono.Debugging.Win32.CorDebugThreadTools;
using Mono.Debugging.Win32.RazorPathResolution;
using Mono.Debugging.Win32.RuntimeEventProcessing;
using Mono.Debugging.Win32.Steppers;
using Mono.Debugging.Win32.Threads;
using TypeSystem;

namespace Mono.Debugging.Win32
{
  /// <summary>
  /// A session of the debugger over the CLR debugging API, of one debuggee process. It is itself a
  /// component of its debugger type (<see cref="DebuggerSessionFactory"/> creates it with the
  /// services the host hands in); its other components reach the process and each other through it.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorDebuggerSession : DebuggerSession<ICorValue>, IDebuggerSessionInternal<ICorValue>
  {
    public CorDebuggerSession(Lifetime lifetime,
                              [NotNull] ILogger logger,
                              [NotNull] IExpressionRangeProvider expressionRangeProvider,
                              [NotNull] ISourceHashCheckerProvider hashCheckerProvider,
                              [NotNull] IRazorFilePathResolverManager razorPathResolverManager,
                              [NotNull] IStackWalkerFactory stackWalkerFactory)
      : base(lifetime, logger)
    {
      ExpressionRangeProvider = expressionRangeProvider;
      HashChecker = hashCheckerProvider;
      RazorPathResolverManager = razorPathResolverManager;
      StackWalkerFactory = stackWalkerFactory;
    }

    public new ILogger Logger => base.Logger;

    [NotNull] public IExpressionRangeProvider ExpressionRangeProvider { get; }

    [NotNull] public ISourceHashCheckerProvider HashChecker { get; }

    [NotNull] public IRazorFilePathResolverManager RazorPathResolverManager { get; }

    [NotNull] public IStackWalkerFactory StackWalkerFactory { get; }

    /// <summary>The debuggee process; null until the session is attached to it.</summary>
    [CanBeNull] public ICorDebugProcess CorProcess { get; private set; }

    /// <summary>Attaches the session to the debuggee's process (started or attached to by the host).</summary>
    public void Attach([NotNull] ICorDebugProcess process)
    {
      CorProcess = process;
      IsRunning = true;
    }

    public DebugKind DebugKind => Options.DebugKind;

    public override TypeSystem.CorTypeUniverse TypeUniverse => (TypeSystem.CorTypeUniverse)GetComponent<ITypeUniverse>();

    public new CorAppDomainsManager AppDomainsManager => GetComponent<CorAppDomainsManager>();

    public CorThreadsManager ThreadsManager => GetComponent<CorThreadsManager>();

    public CorExceptionEventsProcessor CorExceptionEventsProcessor => GetComponent<CorExceptionEventsProcessor>();

    public CorRuntimeEventProcessor EventProcessor => GetComponent<CorRuntimeEventProcessor>();

    public CorStepper Stepper => GetComponent<CorStepper>();

    /// <summary>The debuggee's thread contexts as the runtime reads and writes them.</summary>
    public ThreadContexts.CorContextProcessor CorContextProcessor => GetComponent<ThreadContexts.CorContextProcessor>();

    /// <summary>The native debugger of a mixed-mode session (its host hands it in); null in a managed-only one.</summary>
    [CanBeNull] public MixedMode.MixedModeHost MixedModeHost { get; set; }

    public override bool IsMixedMode => MixedModeHost != null;

    /// <summary>Stops the running debuggee and tells of it.</summary>
    public void Stop()
    {
      CorProcess.Stop(0).AssertSucceeded("Stop");
      OnTargetEvent(new TargetEventArgs(TargetEventType.TargetStopped) { Thread = ActiveThread, Process = GetProcessInfo() });
    }

    /// <summary>Ends the debuggee's process (when it still runs) and tells the session has exited.</summary>
    public void Exit()
    {
      if (CorProcess is { } process && process.IsRunning(out _) >= 0)
        process.Terminate(0);
      OnTargetEvent(new TargetEventArgs(TargetEventType.TargetExited) { Process = GetProcessInfo() });
    }

    /// <summary>Cancels the operations that run under the policy (an evaluation, a search).</summary>
    public void CancelOnGoingOperations(Mono.Debugging.Tools.CancellationPolicy policy) => OperationsController.CancelAllOperations(policy);

    /// <summary>The native debugger let the debuggee go on: the managed side goes on too.</summary>
    public void ContinueFromLLDB()
    {
      ResetTimeStampHandlesAndThreads();
      CorProcess.Continue(0).AssertSucceeded("Continue");
      OnTargetEvent(new TargetEventArgs(TargetEventType.TargetStarted) { Process = GetProcessInfo() });
    }

    /// <summary>What the data-flow tracking found, by the place of the source.</summary>
    public Mono.Debugging.Backend.DFA.IDFAManager IDFAManager => GetComponent<Mono.Debugging.Backend.DFA.IDFAManager>();

    public CorBreakpointsManager BreakpointsManager => GetComponent<CorBreakpointsManager>();

    /// <summary>The thread the user looks at; null while the debuggee runs.</summary>
    [CanBeNull] public IThread ActiveThread => ThreadsManager.ActiveThread;

    /// <summary>The evaluations running in the debuggee.</summary>
    [NotNull] public List<EvaluationInfo> EvaluationInfos { get; } = new();

    /// <summary>An evaluation stopped at a breakpoint.</summary>
    [NotNull] public ISimpleSignal OnBreakOnEvaluation { get; } = new SimpleSignal("OnBreakOnEvaluation");

    public QueuedTasks QueuedTasks => GetComponent<QueuedTasks>();

    public IDebuggingHelper<ICorValue> DebuggingHelper => GetComponent<IDebuggingHelper<ICorValue>>();

    public SosHost SosHost => GetComponent<SosHost>();

    /// <summary>Whether the debuggee runs (not stopped by the debugger).</summary>
    public bool IsRunning { get; set; }

    /// <summary>Whether the debugger is evaluating an expression in the debuggee.</summary>
    public bool IsEvaluating { get; set; }

    /// <summary>Whether an evaluation stops at the breakpoints it hits.</summary>
    public bool NeedStopOnBreakpoint { get; set; }

    /// <summary>Whether an evaluation has stopped at a breakpoint.</summary>
    public bool IsEvalOnBreak { get; set; }

    /// <summary>Whether the debuggee is a memory dump, not a live process.</summary>
    public bool IsDumpDebug { get; set; }

    /// <summary>The path of the memory dump, when the debuggee is one.</summary>
    [CanBeNull] public string DumpLocation { get; set; }

    /// <summary>Whether the debuggee's managed runtime is loaded (a mixed-mode session starts before it).</summary>
    public bool IsManagedRuntimeLoaded => CorProcess != null;

    /// <summary>Why the debuggee stopped last, as far as exceptions go.</summary>
    public ExceptionKind StoppedOnException { get; set; }

    /// <summary>The debuggee's module symbols; null when the module is not known or has none.</summary>
    [CanBeNull]
    public IModuleSymbols GetModuleSymbols([NotNull] ICorDebugModule module) => AppDomainsManager.TryGetModuleInfo(module)?.Symbols;

    /// <summary>The reader of the module's symbols, as they were loaded with the module (the host loads them and their sources); null when it has none.</summary>
    [CanBeNull]
    public Debugger.Common.ManagedSymbols.IManagedSymbolReader GetReaderForModule([NotNull] ICorDebugModule module, bool isLoadSource, bool isForceSearch) =>
      GetModuleSymbols(module)?.Reader;

    /// <summary>The module's metadata, read by raw tokens; null when it cannot be read.</summary>
    [CanBeNull]
    public IMetadataAssemblyInternals GetMetadataForModule([NotNull] ICorDebugModule module) =>
      AppDomainsManager.GetOrCreateModuleInfo(module).Metadata?.MetadataAssembly?.Internals;

    [NotNull]
    public ProcessInfo GetProcessInfo()
    {
      var process = CorProcess;
      return process != null && process.GetID(out var id) >= 0 ? new ProcessInfo(id, null) : new ProcessInfo(null, null);
    }

    /// <summary>The debuggee has run: the values of the stop before are stale, the threads may have changed.</summary>
    public void ResetTimeStampHandlesAndThreads() => IncrementDebuggeeTimestamp();

    /// <summary>The exception the event's thread throws; null when it throws none.</summary>
    [CanBeNull]
    public ICorValue GetCurrentException([NotNull] CorEventArgs e) =>
      e.Thread.GetCurrentException() is { } exception ? SimpleCorValue.Create(exception) : null;

    /// <summary>The full names of the type of the exception the event's thread throws and of its base types, the type first.</summary>
    [NotNull]
    public IEnumerable<string> GetCurrentExceptionWithBaseTypes([NotNull] CorEventArgs e)
    {
      var exception = e.Thread.GetCurrentException();
      if (exception is ICorDebugReferenceValue reference && reference.Dereference(out var target) >= 0)
        exception = target;
      if (exception is not ICorDebugValue2 value || value.GetExactType(out var type) < 0)
        yield break;
      for (; type != null; type = type.GetBase(out var baseType) >= 0 ? baseType : null)
      {
        var name = GetTypeName(type);
        if (name == null)
          yield break;
        yield return name;
      }
    }

    /// <summary>The full name of the type (of its class, without generic arguments); null when its metadata cannot be read.</summary>
    [CanBeNull]
    public string GetTypeName([NotNull] ICorDebugType type) =>
      type.GetClass(out var @class) < 0 || @class == null ? null : GetTypeName(@class);

    /// <summary>The full name of the class; null when its metadata cannot be read.</summary>
    [CanBeNull]
    public string GetTypeName([NotNull] ICorDebugClass @class)
    {
      if (@class.GetModule(out var module) < 0 || @class.GetToken(out var token) < 0)
        return null;
      return AppDomainsManager.GetOrCreateModuleInfo(module).Metadata?.MetadataAssembly.GetTypeInfoFromToken(new MetadataToken(token))?.FullyQualifiedName;
    }

    /// <summary>
    /// The catchpoint the exception of the event stops at: one for its type, or one for a base type
    /// that includes subclasses; null when there is none.
    /// </summary>
    [CanBeNull]
    public Catchpoint GetCatchpoint([NotNull] CorException2EventArgs e, bool exceptionOccursInUserCode)
    {
      var typeNames = GetCurrentExceptionWithBaseTypes(e).ToList();
      var catchpoints = BreakpointsManager.GetBreakEvents().Select(x => x.BreakEvent).OfType<Catchpoint>().ToList();
      return catchpoints.FirstOrDefault(x => typeNames.Count > 0 && x.ExceptionName == typeNames[0]) ??
             catchpoints.FirstOrDefault(x => x.IncludeSubclasses && typeNames.Skip(1).Contains(x.ExceptionName));
    }

    /// <summary>The evaluations started in the debuggee, until the runtime says they completed: whether each threw.</summary>
    private readonly ConcurrentDictionary<ICorDebugEval, TaskCompletionSource<bool>> myRunningEvals = new();

    /// <summary>
    /// Runs the call in the debuggee: the eval is set up, the debuggee goes on until the runtime's
    /// eval-complete event, and the call's result is handed back. A call that threw gives
    /// <see cref="EvaluatorExceptionThrownException{TValue}"/> with its exception; one that does not
    /// complete in the options' timeout is aborted.
    /// </summary>
    [NotNull]
    public ICorDebugValue RuntimeInvoke([NotNull] IStackFrame frame, [NotNull] CorCall call, [NotNull] IValueFetchOptions options)
    {
      if (!options.AllowTargetInvoke)
        throw new TargetInvokeDisabledException();
      return Evaluate(call.Eval, call.Description, call.Start, options);
    }

    /// <summary>A new object of the class (a boxed struct or primitive for a value type's) with no constructor run, made by the thread's eval.</summary>
    [NotNull]
    public ICorDebugValue NewObjectNoCtor([NotNull] ICorDebugClass @class, [NotNull] ICorThread thread, [CanBeNull] IValueFetchOptions options)
    {
      var eval = thread.CorDebugThread.CreateEval();
      return Evaluate(eval, "new object of " + (GetTypeName(@class) ?? "a class") + " with no constructor", () => eval.NewObjectNoConstructor(@class),
        options ?? Options.EvaluationOptions);
    }

    /// <summary>A new string of the debuggee, made by the thread's eval.</summary>
    [NotNull]
    public ICorDebugValue NewString([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] ICorDebugEval eval, [NotNull] string value) =>
      Evaluate(eval, "new string", () => eval.NewString(value), options);

    /// <summary>A new one-dimensional array of the element type (of the class, for a class or struct) and length, made by the eval.</summary>
    [NotNull]
    public ICorDebugValue NewArray([NotNull] CorDebuggerSession session, CorElementType elementType, [CanBeNull] ICorDebugClass elementClass,
      int length, [NotNull] IThread thread, [NotNull] ICorDebugEval eval, [NotNull] IValueFetchOptions options) =>
      session.Evaluate(eval, $"new {elementType}[{length}]", () => eval.NewArray(elementType, elementClass, 1, new[] { (uint)length }, new uint[] { 0 }), options);

    [NotNull]
    private ICorDebugValue Evaluate([NotNull] ICorDebugEval eval, [NotNull] string description, [NotNull] Func<int> start, [NotNull] IValueFetchOptions options)
    {
      var process = CorProcess ?? throw new EvaluatorException("The debuggee has no process to evaluate in");
      var info = new EvaluationInfo(description);
      var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
      myRunningEvals[eval] = completion;
      lock (EvaluationInfos) EvaluationInfos.Add(info);
      IsEvaluating = true;
      try
      {
        start().AssertSucceeded(description);
        process.Continue(0).AssertSucceeded("Continue");
        if (!completion.Task.Wait(options.EvaluationTimeout))
        {
          Logger.Warn($"Evaluation of {description} timed out after {options.EvaluationTimeout} ms, aborting it");
          eval.Abort();
          throw new TimeOutException(options.EvaluationTimeout);
        }

        eval.GetResult(out var result).AssertSucceeded("GetResult");
        if (completion.Task.Result)
          throw new EvaluatorExceptionThrownException<ICorValue>(SimpleCorValue.Create(result),
            result is ICorDebugValue2 thrown && thrown.GetExactType(out var type) >= 0 ? GetTypeName(type) : null);
        return result;
      }
      finally
      {
        myRunningEvals.TryRemove(eval, out _);
        lock (EvaluationInfos)
        {
          EvaluationInfos.Remove(info);
          IsEvaluating = EvaluationInfos.Count > 0;
        }
      }
    }

    /// <summary>
    /// The runtime's eval-complete (or, when the call threw, eval-exception) event: the evaluation
    /// that waits for it goes on. Whether the event was of an evaluation of this session (which keeps
    /// the debuggee stopped).
    /// </summary>
    public bool OnEvalCompleted([NotNull] ICorDebugEval eval, bool threw) =>
      myRunningEvals.TryGetValue(eval, out var completion) && completion.TrySetResult(threw);

    public event EventHandler<TargetEventArgs> TargetEvent;

    /// <summary>What the debugger has to say to the user (errors on stderr, the rest on stdout).</summary>
    public event Action<bool, string> DebuggerOutput;

    public void OnTargetEvent([NotNull] TargetEventArgs args)
    {
      IsRunning = args.Type != TargetEventType.TargetStopped;
      TargetEvent?.Invoke(this, args);
    }

    public void OnDebuggerOutput(bool isStdErr, string text) => DebuggerOutput?.Invoke(isStdErr, text);
  }
}
