/*
 * Exposes an evaluation's outcome as an optional result object or an optional wrapped exception.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Backend.EvaluateResultValueTracker;

public interface IEvaluateResultHolder
{
  public record struct ExceptionEvalInfo(System.Exception EvalException);

  [CanBeNull]
  public object SuccessEvalResult { get; }

  public System.Nullable<ExceptionEvalInfo> ExceptionEvalResult { get; }
}
