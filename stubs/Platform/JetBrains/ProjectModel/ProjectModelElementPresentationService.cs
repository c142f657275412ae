// Stand-in for the vendor platform's ProjectModelElementPresentationService: the icons of project-model
// elements (the IDE draws the project view's icons itself, so none here).
using JetBrains.Application;
using JetBrains.UI.Icons;

namespace JetBrains.ProjectModel
{
  [ShellComponent]
  public class ProjectModelElementPresentationService
  {
    public IconId GetIcon(IProjectModelElement element) => null;
  }
}
