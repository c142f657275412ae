using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;

namespace Mono.Debugging.Async.Parser.Processors
{
  /// <summary>A processor of a frame that runs a state machine's MoveNext on behalf of the runtime (a box or a runner).</summary>
  internal interface IStateMachineWrapperProcessor<TValue, TStackFrame>
    : IAsyncFramesProcessor<StateMachineWrapperFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
  }
}
