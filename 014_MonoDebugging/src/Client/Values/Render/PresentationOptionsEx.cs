using System;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Client.Values.Render
{
  public static class PresentationOptionsEx
  {
    /// <summary>A copy of the options with the change applied; the options passed in stay as they are.</summary>
    public static T WithOverridden<T>(this T options, Action<EvaluationOptions> change) where T : IValueFetchOptions
    {
      var copy = EvaluationOptions.CopyOf(options);
      change(copy);
      return (T)(object)copy;
    }

    public static IEvaluationOptions CloneWith(this IEvaluationOptions options, Action<EvaluationOptions> change) => options.WithOverridden(change);

    /// <summary>Like CloneWith, but the copy is handed back as the settable class.</summary>
    public static EvaluationOptions MutableCloneWith(this IValueFetchOptions options, Action<EvaluationOptions> change)
    {
      var copy = EvaluationOptions.CopyOf(options);
      change(copy);
      return copy;
    }

    /// <summary>Throws when the options do not let evaluation run code in the debuggee.</summary>
    /// <summary>The same options with invokes that may run any code of the debuggee allowed (or not).</summary>
    public static T AllowFullInvokes<T>(this T options, bool set = true) where T : IValueFetchOptions =>
      options.WithOverridden(x => x.FullInvokesAllowed = set);

    public static void AssertTargetInvokeAllowed(this IValueFetchOptions options)
    {
      if (!options.AllowTargetInvoke)
        throw new Evaluation.EvaluatorException("Evaluation of method calls is disabled");
    }
  }
}
