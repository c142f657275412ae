using System;

namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>What reading a value in the debuggee may do: whether and how long it may run code there.</summary>
  public interface IValueFetchOptions
  {
    bool AllowTargetInvoke { get; }
    bool FullInvokesAllowed { get; }
    bool AllowInvokeWithCrossThreadDependency { get; }
    int EvaluationTimeout { get; }

    /// <summary>Whether a call may be interpreted by the debugger (its IL run on the debugger's side) instead of run in the debuggee.</summary>
    bool TryInterpret { get; }

    /// <summary>Whether the compiler-generated getter of an auto-property is interpreted first, even where calls in the debuggee are allowed.</summary>
    bool InterpretAutoProperties { get; }
  }
}
