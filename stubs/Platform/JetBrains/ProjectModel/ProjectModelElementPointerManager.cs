// Stand-in for the vendor platform's ProjectModelElementPointerManager: the pointers of the solution's project-model elements.

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class ProjectModelElementPointerManager
  {
    public static ProjectModelElementPointerManager GetInstance(ISolution solution) => solution.GetComponent<ProjectModelElementPointerManager>();

    public IProjectModelElementPointer CreateElementPointer(IProjectModelElement element) => element.CreatePointer();
  }
}
