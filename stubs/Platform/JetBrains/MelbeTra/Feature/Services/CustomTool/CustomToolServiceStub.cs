// Stand-in for the vendor platform's CustomToolServiceStub: the custom tool service of a host that
// runs no tools, which a product's own service hides.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CustomTool
{
  [SolutionComponent]
  public class CustomToolServiceStub : ICustomToolService
  {
    public bool RunCustomTool(IPsiSourceFile psiSourceFile) => false;

    public ICollection<string> GetToolsFor(IPsiSourceFile psiSourceFile) => new List<string>();
  }
}
