// Stand-in for the vendor platform's start of a progress as a cookie: the progress starts with its
// units of work and ends when the cookie is disposed.
using System;
using JetBrains.DataFlow;

namespace JetBrains.Application.Progress
{
  public static class ProgressIndicatorStartEx
  {
    public static IDisposable StartProgress(this IProgressIndicator indicator, int units)
    {
      indicator.Start(units);
      return Disposable.CreateAction(indicator.Stop);
    }
  }
}
