// Stand-in for the vendor platform's IProjectModelElement: an element of the solution's project
// model (a project, a file).
namespace JetBrains.ProjectModel
{
  public interface IProjectModelElement
  {
    string Name { get; }
    ISolution GetSolution();
  }
}
