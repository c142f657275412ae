using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Win32.CorAppDomainsInfo;
using Mono.Debugging.Win32.CorDebugThreadTools;
using Mono.Debugging.Win32.RazorPathResolution;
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

    public override ITypeUniverse TypeUniverse => GetComponent<ITypeUniverse>();

    public new CorAppDomainsManager AppDomainsManager => GetComponent<CorAppDomainsManager>();

    public QueuedTasks QueuedTasks => GetComponent<QueuedTasks>();

    public IDebuggingHelper<ICorValue> DebuggingHelper => GetComponent<IDebuggingHelper<ICorValue>>();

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

    /// <summary>Whether the debuggee's managed runtime is loaded (a mixed-mode session starts before it).</summary>
    public bool IsManagedRuntimeLoaded => CorProcess != null;

    /// <summary>Why the debuggee stopped last, as far as exceptions go.</summary>
    public ExceptionKind StoppedOnException { get; set; }

    /// <summary>The debuggee's module symbols; null when the module is not known or has none.</summary>
    [CanBeNull]
    public IModuleSymbols GetModuleSymbols([NotNull] ICorDebugModule module) => AppDomainsManager.TryGetModuleInfo(module)?.Symbols;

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
