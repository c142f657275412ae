// Stand-in for the vendor platform's GotoDeclarationUsagesFinder: looks for the usages of a
// go-to-declaration-or-usages session, with its progress.
using JetBrains.Application.Progress;

namespace JetBrains.MelbeTra.Features.Navigation.Features.GoToDeclarationUsages.Impl
{
  public class GotoDeclarationUsagesFinder
  {
    public GotoDeclarationUsagesFinder(IProgressIndicator progressIndicator) { ProgressIndicator = progressIndicator; }

    public IProgressIndicator ProgressIndicator { get; }
  }
}
