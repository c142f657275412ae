// Stand-in for the vendor platform's CustomHighlightingManager: highlights usages through the
// solution's highlight-usages service.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting
{
  [SolutionComponent]
  public class CustomHighlightingManager
  {
    private readonly IHighlightUsagesService myService;

    public CustomHighlightingManager(IHighlightUsagesService service) { myService = service; }

    public void Highlight(CustomHighlightingRequest request) => myService.ShowResults(request);
  }
}
