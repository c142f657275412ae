// Stand-in for the vendor platform's ISolution: an open solution.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface ISolution
  {
    string Name { get; }
    VirtualFileSystemPath SolutionDirectory { get; }
    Lifetime GetSolutionLifetimes();
  }
}
