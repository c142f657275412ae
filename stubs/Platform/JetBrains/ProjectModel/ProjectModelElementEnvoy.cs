// Stand-in for the vendor platform's ProjectModelElementEnvoy: holds an element of the project model and
// gives it back while it is valid.
namespace JetBrains.ProjectModel
{
  public sealed class ProjectModelElementEnvoy
  {
    private readonly IProjectModelElement myElement;

    public ProjectModelElementEnvoy(IProjectModelElement element) { myElement = element; }
    public ProjectModelElementEnvoy(IProjectModelElement element, ISolution solution, ProjectModelElementPointerManager pointerManager) : this(element) { }

    public IProjectModelElement GetValidProjectElement() => myElement != null && myElement.IsValid() ? myElement : null;
  }
}
