using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client.Threads;

namespace Mono.Debugging.Client.CallStacks
{
  public interface ICallStack
  {
    [NotNull] IThread Thread { get; }

    [NotNull] IReadOnlyList<IStackFrame> Frames { get; }

    [CanBeNull] IStackFrame TopFrame { get; }

    /// <summary>The logical frames of async methods, built from the physical ones.</summary>
    [NotNull] IReadOnlyList<IStackFrame> AsyncFrames { get; }

    int FrameCount { get; }
  }
}
