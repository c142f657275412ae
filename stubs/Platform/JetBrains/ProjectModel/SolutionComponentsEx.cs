// Stand-in for the vendor platform's helper that gives every component of a type in a solution.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel
{
  public static class SolutionComponentsEx
  {
    public static IEnumerable<T> GetComponents2<T>(this ISolution solution) => solution.GetComponents(typeof(T)).Cast<T>();

    public static IEnumerable<T> GetComponents<T>(this ISolution solution) => solution.GetComponents(typeof(T)).Cast<T>();

    /// <summary>Whether the solution is open and not closing.</summary>
    public static bool IsValidAndAlive(this ISolution solution) => solution != null && solution.IsValid() && solution.GetSolutionLifetimes().UntilSolutionCloseLifetime.IsAlive;
  }
}
