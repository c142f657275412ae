// Stand-in for the vendor platform's helper that gives every component of a type in a solution.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel
{
  public static class SolutionComponentsEx
  {
    public static IReadOnlyList<T> GetComponents2<T>(this ISolution solution) => solution.GetComponents(typeof(T)).Cast<T>().ToList();

    public static IEnumerable<T> GetComponents<T>(this ISolution solution) => solution.GetComponents(typeof(T)).Cast<T>();

    /// <summary>The container of the solution's components.</summary>
    public static JetBrains.Application.Components.IComponentContainer GetContainer(this ISolution solution) => solution;

    /// <summary>Whether the solution is open and not closing.</summary>
    public static bool IsValidAndAlive(this ISolution solution) => solution != null && solution.IsValid() && solution.GetSolutionLifetimes().UntilSolutionCloseLifetime.IsAlive;

    /// <summary>The component, as a task (the stand-in's components are all made when the solution opens).</summary>
    public static System.Threading.Tasks.Task<T> GetComponentAsync<T>(this ISolution solution) where T : class =>
      System.Threading.Tasks.Task.FromResult(solution.GetComponent<T>());

    /// <summary>The component, or null where the solution has none, as a task.</summary>
    public static System.Threading.Tasks.Task<T> TryGetComponentAsync<T>(this ISolution solution) where T : class =>
      System.Threading.Tasks.Task.FromResult(solution.TryGetComponent<T>());
  }
}
