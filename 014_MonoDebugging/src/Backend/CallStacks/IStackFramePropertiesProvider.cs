using Debugger.Common.Ranges;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Backend.CallStacks
{
  /// <summary>Works out what a frame shows (its location, identity and presentation) for the frames it applies to.</summary>
  public interface IStackFramePropertiesProvider<in TFrame>
  {
    bool IsApplicable([NotNull] IStackFrame<TFrame> frame);

    [NotNull] IStackFrameProperties GetFrameProperties([NotNull] IStackFrame<TFrame> frame, [NotNull] FramePropertiesCalculationOptions options);

    /// <summary>The source span the frame stands at; null when it has none.</summary>
    PositionSpan? GetFrameRange([NotNull] IStackFrame<TFrame> frame, [NotNull] FramePropertiesCalculationOptions options);
  }

  public interface IStackFramePropertiesProviders<in TFrame>
  {
    [NotNull] IStackFramePropertiesProvider<TFrame> GetPropertiesProvider([NotNull] IStackFrame<TFrame> frame);
  }
}
