// Stand-in for the vendor platform's pointers of project-model elements: an element itself, while it is valid.

namespace JetBrains.ProjectModel
{
  public static class ProjectModelElementPointerEx
  {
    public static IProjectModelElementPointer CreatePointer(this IProjectModelElement element) => new ElementPointer(element);

    private sealed class ElementPointer : IProjectModelElementPointer
    {
      private readonly IProjectModelElement myElement;
      public ElementPointer(IProjectModelElement element) { myElement = element; }
      public IProjectModelElement GetValidProjectElement(ISolution solution) => myElement.IsValid() ? myElement : null;
    }
  }
}
