// Stand-in for the vendor platform's GotoDeclarationUsagesSession: one go-to-declaration-or-usages
// request, with the finder that looks for the usages.
namespace JetBrains.MelbeTra.Features.Navigation.Features.GoToDeclarationUsages.Impl
{
  public class GotoDeclarationUsagesSession
  {
    public GotoDeclarationUsagesSession(GotoDeclarationUsagesFinder finder) { Finder = finder; }

    public GotoDeclarationUsagesFinder Finder { get; }
  }
}
