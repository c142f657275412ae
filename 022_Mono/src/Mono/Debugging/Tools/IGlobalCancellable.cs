/*
 * Cancels the given cookies; a flag controls immediate evaluations.
 */
using System.Collections.Generic;

namespace Mono.Debugging.Tools
{
  public interface IGlobalCancellable
  {
    void Cancel(IEnumerable<ICancellationCookie> cookies, bool needToCompleteImmediateEvaluations);
  }
}
