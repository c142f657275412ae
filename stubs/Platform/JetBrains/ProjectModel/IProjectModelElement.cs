// Stand-in for the vendor platform's IProjectModelElement: an element of the solution's project
// model (a project, a file).
namespace JetBrains.ProjectModel
{
  public interface IProjectModelElement
  {
    string Name { get; }
    ISolution GetSolution();
    /// <summary>The locks of the element's solution.</summary>
    JetBrains.Application.Threading.IShellLocks Locks => GetSolution().Locks;
  }
}
