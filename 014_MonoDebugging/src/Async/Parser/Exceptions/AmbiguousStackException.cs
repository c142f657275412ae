/*
 * Signals that more than one inlined route leads from the current processor to the next frame's
 * processor at the same search depth. The parse can't choose between them, so it fails with a
 * message naming the thread, both processors with their frames, and the whole stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Exceptions
{
  internal class AmbiguousStackException<TValue, TStackFrame> : AsyncInfrastructureParsingException where TValue : class
  {
    public AmbiguousStackException(
      [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> currentProcessor, 
      [NotNull]IStackFrame<TStackFrame> currentFrame, 
      [NotNull]IEnumerable<IStackFrame<TStackFrame>> allFrames, 
      [NotNull]ProcessorWithFrame<TValue, TStackFrame> next,
      [NotNull]IEnumerable<string> paths) : base(GetMessage(currentProcessor, currentFrame, allFrames, next, paths))
    {
    }

    /// <summary>
    /// The matched paths are joined by newlines, so each route prints on its own line after
    /// "Matched roots:", outermost processor first. A null frame prints as "[Inlined]".
    /// </summary>
    [NotNull]
    private static string GetMessage(
      [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> currentProcessor,
      [NotNull]IStackFrame<TStackFrame> currentFrame,
      [NotNull]IEnumerable<IStackFrame<TStackFrame>> allFrames,
      [NotNull]ProcessorWithFrame<TValue, TStackFrame> next,
      [NotNull]IEnumerable<string> paths) =>
        string.Join(Environment.NewLine,
          "Couldn't resolve the processor for the frame - the result is ambiguous.",
          $"Thread: {currentFrame.CallStack.Thread.Id}.",
          $"Current processor: {currentProcessor.GetType().Name}, at frame: {FormatFrame(currentFrame)}.",
          $"Next processor: {next.Processor.GetType().Name}, at frame: {FormatFrame(next.Frame)}.",
          $"Matched roots: {string.Join(Environment.NewLine, paths)}",
          $"Stack: {FormatStack(allFrames)}");

  }
}
