// Stand-in for the vendor platform's helpers of a progress indicator: its cancellation as an
// exception and as a check, and its end.
using System;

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

    /// <summary>Ends the progress: the operation has no work left.</summary>
    public static void Stop(this IProgressIndicator indicator) => indicator.CurrentItemText = "";
  }
}
