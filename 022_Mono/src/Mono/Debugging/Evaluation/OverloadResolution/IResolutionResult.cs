/*
 * Reports the kind of outcome of overload resolution and whether the match uses the params form.
 */
using System;

namespace Mono.Debugging.Evaluation.OverloadResolution
{
  public interface IResolutionResult
  {
    ResolutionResultKind Kind { get; }
    Boolean ParamsInvocation { get; }
  }

  public enum ResolutionResultKind
  {
    Success,
    NoApplicableMethods,
    Ambigious,
  }
}
