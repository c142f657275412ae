// Stand-in for the vendor platform's IHighlightUsagesService: shows highlighted usages in the editors of a document.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting
{
  public interface IHighlightUsagesService
  {
    void ShowResults(CustomHighlightingRequest request);
  }
}
