using System;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.DebuggerOptions
{
  public static class EvaluationOptionsEx
  {
    /// <summary>A copy of the options with the change made to it.</summary>
    public static IEvaluationOptions CloneWith(this IEvaluationOptions options, Action<EvaluationOptions> change) => options.WithOverridden(change);

    /// <summary>A copy of the evaluation options with what the fetch options say a read may run in the debuggee (calls, their timeout, interpretation).</summary>
    public static IEvaluationOptions Apply(this IEvaluationOptions options, IValueFetchOptions fetchOptions) =>
      options.CloneWith(x =>
      {
        x.AllowTargetInvoke = fetchOptions.AllowTargetInvoke;
        x.FullInvokesAllowed = fetchOptions.FullInvokesAllowed;
        x.AllowInvokeWithCrossThreadDependency = fetchOptions.AllowInvokeWithCrossThreadDependency;
        x.EvaluationTimeout = fetchOptions.EvaluationTimeout;
        x.TryInterpret = fetchOptions.TryInterpret;
        x.InterpretAutoProperties = fetchOptions.InterpretAutoProperties;
      });

    /// <summary>A copy of the options, as evaluation options, with the change made to it.</summary>
    public static EvaluationOptions MutableCloneWith(this IValueFetchOptions options, Action<EvaluationOptions> change)
    {
      var copy = EvaluationOptions.CopyOf(options);
      change(copy);
      return copy;
    }
  }
}
