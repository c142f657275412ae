// Stand-in for the vendor platform's code-model services of a solution (a host: the IDE's code
// model is not here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Impl
{
  [SolutionComponent]
  public class PsiServices : IPsiServices
  {
  }
}
