// Stand-in for the vendor platform's helpers of a progress indicator: its cancellation as an
// exception and as a check, its end, and a part of it that is done when its cookie is disposed.
using System;
using JetBrains.DataFlow;

namespace JetBrains.Application.Progress
{
  public static class ProgressIndicatorEx
  {
    /// <summary>Throws when the operation has been cancelled.</summary>
    public static void CheckForInterrupt(this IProgressIndicator indicator)
    {
      if (indicator.IsCanceled) throw new OperationCanceledException();
    }

    public static Func<bool> ToCheckForInterruptFunc(this IProgressIndicator indicator) => () => indicator.IsCanceled;

    /// <summary>Runs the action as the progress of the units of work with the name, and ends the progress after it.</summary>
    public static void StartStop(this IProgressIndicator progress, int units, string name, Action action)
    {
      progress.TaskName = name;
      progress.Start(units);
      try
      {
        action();
      }
      finally
      {
        progress.Stop();
      }
    }

    /// <summary>Ends the progress: the operation has no work left.</summary>
    public static void Stop(this IProgressIndicator indicator) => indicator.CurrentItemText = "";

    /// <summary>A part of the progress, worth the units of it.</summary>
    public static IProgressIndicator CreateSubProgress(this IProgressIndicator indicator, double units = 1) => new SubProgressIndicator(indicator, units);

    /// <summary>Starts the progress as one unit of work with the name; disposing the cookie advances it.</summary>
    public static IDisposable Total(this IProgressIndicator progress, string name)
    {
      progress.TaskName = name;
      progress.Start(1);
      return Disposable.CreateAction(() => progress.Advance());
    }
  }
}
