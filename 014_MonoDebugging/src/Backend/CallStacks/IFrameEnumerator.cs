using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.CallStacks
{
  /// <summary>Lists a paused thread's runtime frames, top first.</summary>
  public interface IFrameEnumerator<TFrame>
  {
    [NotNull] IReadOnlyList<TFrame> EnumerateFrames();

    [CanBeNull] TFrame GetTopFrame();
  }
}
