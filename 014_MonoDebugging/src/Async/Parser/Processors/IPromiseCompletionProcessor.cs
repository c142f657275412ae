using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;

namespace Mono.Debugging.Async.Parser.Processors
{
  /// <summary>A processor of a frame that completes a task's promise.</summary>
  internal interface IPromiseCompletionProcessor<TValue, TStackFrame>
    : IAsyncFramesProcessor<PromiseCompletionFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
  }
}
