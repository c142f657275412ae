// Stand-in for the vendor platform's progress helpers: a part of an operation's progress, which is
// done when the cookie is disposed.
using System;
using JetBrains.DataFlow;

namespace JetBrains.Application.Progress
{
  public static class ProgressIndicatorEx
  {
    /// <summary>Starts the progress as one unit of work with the name; disposing the cookie advances it.</summary>
    public static IDisposable Total(this IProgressIndicator progress, string name)
    {
      progress.TaskName = name;
      progress.Start(1);
      return Disposable.CreateAction(() => progress.Advance());
    }
  }
}
