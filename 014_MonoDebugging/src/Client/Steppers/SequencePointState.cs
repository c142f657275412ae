using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>
  /// Represents an abstract position inside a vm where breakpoint could be placed on.
  /// </summary>
  public record SequencePointState(
    uint MethodToken,
    SequencePointRange SequencePointRange,
    int CallStackFrameCount)
  {
  }
  
  /// <summary>
  /// A record struct, so ranges compare by value using both offsets.
  /// </summary>
  public record struct SequencePointRange(
    uint StartOffset,
    uint EndOffset)
  {
  }
}
