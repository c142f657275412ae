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
  }
}
