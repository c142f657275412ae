// Stand-in for the vendor platform's SolutionLifetimes: the lifetimes of an open solution.
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel
{
  public sealed class SolutionLifetimes
  {
    public SolutionLifetimes(Lifetime untilSolutionClose) { UntilSolutionCloseLifetime = untilSolutionClose; }

    public Lifetime UntilSolutionCloseLifetime { get; }
  }
}
