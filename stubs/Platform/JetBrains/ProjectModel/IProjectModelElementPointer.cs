// Stand-in for the vendor platform's IProjectModelElementPointer: finds a project-model element again later, while it is valid.

namespace JetBrains.ProjectModel
{
  public interface IProjectModelElementPointer
  {
    IProjectModelElement GetValidProjectElement(ISolution solution);
  }
}
