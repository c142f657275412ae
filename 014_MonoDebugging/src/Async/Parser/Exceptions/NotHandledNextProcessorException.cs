/*
 * Signals that the processor found for the next frame fits neither a direct rule nor any inlined
 * route of the current processor's plan. The message holds the thread, both processors with their
 * frames, and the full stack.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Exceptions
{
  internal class NotHandledNextProcessorException<TValue, TStackFrame> : AsyncInfrastructureParsingException where TValue : class
  {
    public NotHandledNextProcessorException(
      [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> currentProcessor,
      [NotNull]IStackFrame<TStackFrame> currentFrame,
      [NotNull]IEnumerable<IStackFrame<TStackFrame>> allFrames,
      [NotNull]ProcessorWithFrame<TValue, TStackFrame> next) : base(GetMessage(currentProcessor, currentFrame, allFrames, next))
    {
    }

    /// <summary>
    /// No paths are listed here, since none was found. Each part is one line, joined by
    /// Environment.NewLine.
    /// </summary>
    [NotNull]
    private static string GetMessage(
      [NotNull]IAsyncFramesProcessor<TValue, TStackFrame> currentProcessor,
      [NotNull]IStackFrame<TStackFrame> currentFrame,
      [NotNull]IEnumerable<IStackFrame<TStackFrame>> allFrames,
      [NotNull]ProcessorWithFrame<TValue, TStackFrame> next) =>
      string.Join(Environment.NewLine,
        "Received unexpected next processor.",
        $"Thread: {currentFrame.CallStack.Thread.Id}.",
        $"Current processor: {currentProcessor.GetType().Name}, at frame: {FormatFrame(currentFrame)}.",
        $"Next processor: {next.Processor.GetType().Name}, at frame: {FormatFrame(next.Frame)}.",
        $"Stack: {FormatStack(allFrames)}");
  }
}
