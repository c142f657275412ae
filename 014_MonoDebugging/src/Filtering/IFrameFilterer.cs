using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Filtering
{
  /// <summary>One reason to hide frames: the indexes of the frames of the call stack it hides.</summary>
  public interface IFrameFilterer<TFrame>
  {
    [NotNull] IEnumerable<int> Filter([NotNull] ICallStack<TFrame> callStack);
  }
}
