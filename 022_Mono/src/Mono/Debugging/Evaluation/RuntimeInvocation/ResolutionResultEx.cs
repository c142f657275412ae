using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Evaluation.OverloadResolution;

namespace Mono.Debugging.Evaluation.RuntimeInvocation
{
  /// <summary>Turns the resolution of a call into the call to make.</summary>
  public static class ResolutionResultEx
  {
    public static bool IsSuccess([NotNull] this IResolutionResult result) => result.Kind == ResolutionResultKind.Success;

    /// <summary>The result itself when it chose a method; an evaluation error otherwise.</summary>
    [NotNull]
    public static IResolutionResult ThrowIfFailed([NotNull] this IResolutionResult result) =>
      result.Kind switch
      {
        ResolutionResultKind.Success => result,
        ResolutionResultKind.Ambigious => throw new EvaluatorException("The call is ambiguous: {0}", result),
        _ => throw new EvaluatorException("No method fits the call: {0}", result)
      };

    [NotNull]
    public static InvocationInfo<TValue> ToStaticCallInfo<TValue>([NotNull] this IResolutionResult result, [NotNull] TValue[] arguments)
      where TValue : class =>
      new(result, null, arguments);

    [NotNull]
    public static InvocationInfo<TValue> ToInstanceCallInfo<TValue>([NotNull] this IResolutionResult result, [NotNull] TValue thisValue, [NotNull] TValue[] arguments)
      where TValue : class =>
      new(result, thisValue, arguments);

    /// <summary>An extension method is called statically, with the receiver as its first argument.</summary>
    [NotNull]
    public static InvocationInfo<TValue> ToExtensionCallInfo<TValue>([NotNull] this IResolutionResult result, [CanBeNull] TValue receiver, [NotNull] TValue[] arguments)
      where TValue : class =>
      new(result, null, new[] { receiver }.Concat(arguments).ToArray());
  }
}
