/*
 * Holds an operation's result value and a flag telling whether that value is an exception.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Evaluation
{
  public class OperationResult<TValue>
  {
    public TValue Result { get; }
    public bool ResultIsException { get; }

    public OperationResult(TValue result, bool resultIsException)
    {
      Result = result;
      ResultIsException = resultIsException;
    }
  }
}
