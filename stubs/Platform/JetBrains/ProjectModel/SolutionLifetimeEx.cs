// Stand-in for the vendor platform's helper that gives a solution's lifetime (until it closes).
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel
{
  public static class SolutionLifetimeEx
  {
    public static Lifetime GetLifetime(this ISolution solution) => solution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
  }
}
