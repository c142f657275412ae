using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;

namespace Mono.Debugging.Async.Parser.Processors
{
  /// <summary>The processor of a state machine's MoveNext frame.</summary>
  internal interface IMoveNextProcessor<TValue, TStackFrame>
    : IAsyncFramesProcessor<StateMachineMoveNextFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
  }
}
