// Stand-in for the vendor platform's ProjectModelIcons: the icons of the project view's kinds of
// project, named for the IDE's icon packs.
using JetBrains.Application;
using JetBrains.UI.Icons;

namespace JetBrains.ProjectModel
{
  [ShellComponent]
  public class ProjectModelIcons
  {
    public IconId DatabaseProjectIcon { get; } = new IconId("DatabaseProject");
    public IconId AssemblyIcon { get; } = new IconId("Assembly");
  }
}
