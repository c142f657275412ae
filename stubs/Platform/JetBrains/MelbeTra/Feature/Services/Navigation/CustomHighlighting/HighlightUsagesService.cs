// Stand-in for the vendor platform's highlight-usages service of the platform's own editors (the
// IDE's editors take the host's, which hides this one).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting
{
  [SolutionComponent]
  public class HighlightUsagesService : IHighlightUsagesService
  {
    public void ShowResults(CustomHighlightingRequest request) { }
  }
}
