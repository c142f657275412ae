// Stand-in for the vendor platform's IProjectElement: an element that belongs to a project.
namespace JetBrains.ProjectModel
{
  public interface IProjectElement
  {
    /// <summary>The project of the element (a project is its own); null for a file of no project.</summary>
    IProject GetProject();
  }
}
