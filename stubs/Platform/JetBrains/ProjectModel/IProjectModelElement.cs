// Stand-in for the vendor platform's IProjectModelElement: an element of the solution's project
// model.
namespace JetBrains.ProjectModel
{
  public interface IProjectModelElement
  {
    ISolution GetSolution();
  }
}
