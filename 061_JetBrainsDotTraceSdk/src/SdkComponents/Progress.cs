/*
 * SDK component that fulfils the foreground progress presenter contract without any behavior: both
 * methods have empty bodies, so the operations and indicators passed to them are ignored.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.Common.Util;
using JetBrains.Lifetimes;

namespace JetBrains.DotTrace.Sdk.SdkComponents
{
    [DotTraceSdkComponent(Instantiation.ContainerAsyncPrimaryThread)]
    public class Progress : IForegroundProgressPresenter
    {
        public void ShowOperationProgress(IAsyncOperation asyncOperation) { }

        public void InjectProgressIndicator(Lifetime lifetime, IProgressIndicator progress) { }
    }
}
