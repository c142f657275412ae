using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.CallStacks.Async
{
  /// <summary>Rebuilds the logical frames of the async methods that await the methods running in a call stack's frames.</summary>
  public interface IAsyncFramesProvider<TFrame>
  {
    [NotNull]
    IEnumerable<AsyncStackFrame<TFrame>> GetAsyncFrames([NotNull] IReadOnlyList<IStackFrame<TFrame>> physicalFrames,
      [NotNull] IReadOnlyList<IStackFrame<TFrame>> exceptionFrames, CancellationToken cancellationToken);
  }
}
