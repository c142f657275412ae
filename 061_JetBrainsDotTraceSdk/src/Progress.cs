/*
 * Supplies a foreground progress presenter whose two methods do nothing, so operation progress and
 * injected indicators are ignored.
 */
using JetBrains.Application.Progress;
using JetBrains.Common.Util;
using JetBrains.Lifetimes;

namespace JetBrains.DotTrace.Sdk
{
  [DotTraceSdkComponent]
  public class Progress : IForegroundProgressPresenter
  {
    public void ShowOperationProgress(IAsyncOperation asyncOperation)
    {
    }

    public void InjectProgressIndicator(Lifetime lifetime, IProgressIndicator progress)
    {
    }
  }
}
