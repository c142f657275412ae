/*
 * Wraps an action so that disposing runs it at most once; any later Dispose call does nothing.
 */
using System;

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra
{
  internal class AnonymousDisposable : IDisposable
  {
    internal AnonymousDisposable(Action F)
    {
      this._F = F ?? throw new ArgumentNullException(nameof(F));
    }

    private Action _F;

    void IDisposable.Dispose()
    {
      this._F?.Invoke();
      this._F = null;
    }
  }
}
