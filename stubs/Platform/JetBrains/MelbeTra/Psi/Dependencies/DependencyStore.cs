// Stand-in for the vendor platform's DependencyStore: the dependencies between the code model's files
// (a host: the code model's stand-in records none).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Dependencies
{
  [SolutionComponent]
  public class DependencyStore
  {
  }
}
