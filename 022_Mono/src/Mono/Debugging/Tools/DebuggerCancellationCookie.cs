/*
 * Defines cancellation policies as combinable flags, where CancelAll sets all three. It also
 * defines disposable cookies that expose a token and allow the policy to be updated; the completed
 * variant additionally reports completion and accepts actions to run after it.
 */
using System;
using System.Threading;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Tools
{
  [Flags]
  public enum CancellationPolicy
  {
    OnSessionContinue = 1,
    OnProcessExit = 1 << 1,
    OnProcessDetach = 1 << 2,
    CancelAll = OnSessionContinue | OnProcessExit | OnProcessDetach
  }

  public interface ICancellationCookie : IDisposable
  {
    CancellationToken Token { get; }

    bool TryUpdatePolicy(CancellationPolicy cancellationPolicy);
  }

  public interface ICompletedCancellationCookie : ICancellationCookie, IDisposable
  {
    bool IsCompleted { get; }

    void CallAfterComplete(Action action);
  }
}
