using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.HotReload;

namespace Mono.Debugging.Client
{
  /// <summary>The options a session is started with.</summary>
  public class DebuggerSessionOptions
  {
    public DebuggerSessionOptions([NotNull] EvaluationOptions evaluationOptions) => EvaluationOptions = evaluationOptions;

    [NotNull] public EvaluationOptions EvaluationOptions { get; }

    /// <summary>Whether the time between the debugger's stops is measured (and shown).</summary>
    [NotNull] public IViewableProperty<bool> ShowElapsedTimeBetweenDebuggerStops { get; } = new ViewableProperty<bool>(false);

    /// <summary>The hot reload agent to inject into the debuggee, and where; null when hot reload is off.</summary>
    [CanBeNull] public HotReloadInfo HotReload { get; set; }
  }
}
