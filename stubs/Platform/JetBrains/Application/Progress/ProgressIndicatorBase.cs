// Stand-in for the vendor platform's ProgressIndicatorBase: a progress indicator that can be cancelled.
namespace JetBrains.Application.Progress
{
  public abstract class ProgressIndicatorBase
  {
    public abstract void Cancel();
  }
}
