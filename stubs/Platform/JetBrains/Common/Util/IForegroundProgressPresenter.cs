// Stand-in for the vendor platform's IForegroundProgressPresenter: shows the progress of the
// operations that the user waits for.
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util
{
  public interface IForegroundProgressPresenter
  {
    void ShowOperationProgress(IAsyncOperation asyncOperation);
    void InjectProgressIndicator(Lifetime lifetime, IProgressIndicator progress);
  }
}
