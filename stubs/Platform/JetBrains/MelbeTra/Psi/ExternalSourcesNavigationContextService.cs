// Stand-in for the vendor platform's ExternalSourcesNavigationContextService: the context of navigation into
// library sources (the stand-in code model has no library sources).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  [SolutionComponent]
  public class ExternalSourcesNavigationContextService : IExternalSourcesNavigationContextService
  {
  }
}
