using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.HotReload;

namespace Mono.Debugging.Client
{
  /// <summary>The options a session is started with.</summary>
  public class DebuggerSessionOptions : IDebuggerSessionOptions
  {
    public DebuggerSessionOptions([NotNull] EvaluationOptions evaluationOptions) => EvaluationOptions = evaluationOptions;

    [NotNull] public EvaluationOptions EvaluationOptions { get; }

    /// <summary>Whether the time between the debugger's stops is measured (and shown).</summary>
    [NotNull] public IViewableProperty<bool> ShowElapsedTimeBetweenDebuggerStops { get; } = new ViewableProperty<bool>(false);

    /// <summary>The hot reload agent to inject into the debuggee, and where; null when hot reload is off.</summary>
    [CanBeNull] public HotReloadInfo HotReload { get; set; }

    /// <summary>How long (ms) a stop waits for the host to tell the calls of a line that returned values.</summary>
    public int ReturnValuesTimeout { get; set; } = 1000;

    /// <summary>How much the debugger asks of the runtime.</summary>
    public DebugKind DebugKind { get; set; }

    /// <summary>Whether a step stops only on the thread it started on.</summary>
    public bool EnableSingleThreadStepper { get; set; }

    /// <summary>Whether stepping into a property or an operator steps out of it again.</summary>
    public bool StepOverPropertiesAndOperators { get; set; }

    /// <summary>Whether the debugger steps into code whose sources are not on the disk (decompiled or from a symbol server).</summary>
    public bool EnableExternalSourceDebug { get; set; }

    /// <summary>Whether a breakpoint's method is looked up in the runtime by its token (else by its type's name).</summary>
    public bool ForceLoadMethodByToken { get; set; }

    /// <summary>Whether the values methods return are shown after a step.</summary>
    public bool ShowReturnValues { get; set; }

    public bool BreakOnUnhandledExceptions { get; set; } = true;

    public bool BreakOnUserUnhandledExceptions { get; set; }

    /// <summary>The exception types (full names) the debugger does not stop on as user-unhandled.</summary>
    [NotNull] public string[] UserUnhandledExceptionsIgnoreList { get; set; } = System.Array.Empty<string>();

    public bool? SupportForDebuggerBreakWhenUserUnhandledExceptionEnabled { get; set; }
  }
}
