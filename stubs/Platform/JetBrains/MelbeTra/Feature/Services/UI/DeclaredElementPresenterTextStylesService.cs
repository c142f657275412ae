// Stand-in for the vendor platform's styles of the texts that present declared elements.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.UI
{
  [SolutionComponent]
  public class DeclaredElementPresenterTextStylesService
  {
  }
}
