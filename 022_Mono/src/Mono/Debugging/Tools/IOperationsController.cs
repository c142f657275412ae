/*
 * Runs actions and functions with a cancellation token under a description, hands out cancellation
 * cookies, and cancels operations by policy. Both the bulk cancel and plain cookie creation
 * default to OnSessionContinue.
 */
using System;
using System.Threading;

namespace Mono.Debugging.Tools
{
  public interface IOperationsController
  {
    void CancelAllOperations(CancellationPolicy cancellationPolicy = CancellationPolicy.OnSessionContinue);

    void PerformWithCancellationToken(
      Action<CancellationToken> action,
      string description);

    T PerformWithCancellationToken<T>(
      Func<CancellationToken, T> func,
      string description);

    ICancellationCookie GetCancellationCookie(string description, CancellationPolicy cancellationPolicy = CancellationPolicy.OnSessionContinue);

    ICompletedCancellationCookie GetCompletedCancellationCookie(string description);
  }
}
