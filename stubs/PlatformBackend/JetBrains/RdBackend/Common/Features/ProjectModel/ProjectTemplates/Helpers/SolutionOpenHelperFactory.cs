// Stand-in for the vendor platform's SolutionOpenHelperFactory: the helper of each opening that the IDE asks for.
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers
{
  [ShellComponent]
  public class SolutionOpenHelperFactory
  {
    public SolutionOpenHelper Create(Lifetime lifetime, RdSolutionOpenStrategy openSolution) => new SolutionOpenHelper(openSolution);
  }
}
