using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
  /// <summary>A processor of a frame that runs a task's continuation.</summary>
  internal interface ITaskContinuationProcessor<TValue, TStackFrame>
    : IAsyncFramesProcessor<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
  }
}
