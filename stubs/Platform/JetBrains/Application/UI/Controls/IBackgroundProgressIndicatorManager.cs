// Stand-in for the vendor platform's IBackgroundProgressIndicatorManager: the progress of a task
// that the IDE shows among its background tasks while the lifetime lasts.
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Controls
{
  public interface IBackgroundProgressIndicatorManager
  {
    IProgressIndicator CreateBackgroundProgress(Lifetime lifetime, string title);
  }
}
