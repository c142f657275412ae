// Stand-in for the vendor platform's IProjectModelElement: an element of the solution's project
// model (a host of the IDE's project model).
namespace JetBrains.ProjectModel
{
  public interface IProjectModelElement
  {
    string Name { get; }
    ISolution GetSolution();
    bool IsValid();
    /// <summary>The locks of the element's solution.</summary>
    JetBrains.Application.Threading.IShellLocks Locks { get; }
  }
}
