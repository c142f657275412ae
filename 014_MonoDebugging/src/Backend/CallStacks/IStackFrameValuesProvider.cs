/*
 * Contract for reading a frame's values. A provider answers IsApplicable for a frame, and the
 * per-frame lookup returns the single provider to use. The contravariant TFrame lets a provider
 * written for a base frame type serve frames of derived types.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.CallStacks
{
  /// <summary>Reads the values a frame sees, for the frames it applies to; the lowest priority that applies wins.</summary>
  public interface IStackFrameValuesProvider<in TFrame> : IOrdered
  {
    bool IsApplicable([NotNull] IStackFrame<TFrame> frame);

    [CanBeNull] IValue GetActiveException([NotNull] IStackFrame<TFrame> frame, [NotNull] IValueFetchOptions options);

    [CanBeNull] IValue GetThis([NotNull] IStackFrame<TFrame> frame, [NotNull] IPresentationOptions options);

    [NotNull] IEnumerable<IValue> GetLocalVariables2([NotNull] IStackFrame<TFrame> frame, [NotNull] IPresentationOptions options);

    [NotNull] IEnumerable<IValue> GetArguments2([NotNull] IStackFrame<TFrame> frame, [NotNull] IValueFetchOptions options);

    IValue EvaluateExpression([NotNull] IStackFrame<TFrame> frame, [NotNull] string expression, [NotNull] IEvaluationOptions options);

    [NotNull] IEnumerable<IValueEntity> GetExtraFrameValues([NotNull] IStackFrame<TFrame> frame, Lifetime lifetime);
  }

  public interface IStackFrameValuesProviders<in TFrame>
  {
    /// <summary>
    /// Annotated NotNull, so the lookup must find a provider for any frame it is given. That
    /// requires a provider that accepts every frame as a fallback.
    /// </summary>
    [NotNull] IStackFrameValuesProvider<TFrame> GetValuesProvider([NotNull] IStackFrame<TFrame> frame);
  }
}
