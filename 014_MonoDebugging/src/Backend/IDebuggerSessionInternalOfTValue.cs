using JetBrains.Annotations;
using Mono.Debugging.Client;

namespace Mono.Debugging.Backend
{
  /// <summary>A session of a runtime whose values are of the given type.</summary>
  public interface IDebuggerSessionInternal<TValue> : IDebuggerSessionInternal where TValue : class
  {
    /// <summary>Loads the debugger's helpers (System.Linq, its own helper assembly) into the debuggee.</summary>
    [NotNull] IDebuggingHelper<TValue> DebuggingHelper { get; }
  }
}
