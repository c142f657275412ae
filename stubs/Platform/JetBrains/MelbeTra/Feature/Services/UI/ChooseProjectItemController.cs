// Stand-in for the vendor platform's ChooseProjectItemController: the chooser of a solution's item,
// as far as its names go: an item is presented as its project's name and its path in the project,
// and such a name is parsed back to the item.
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.UI
{
  public static class ChooseProjectItemController
  {
    public static string PresentInternal(IProjectItem item)
    {
      var project = item.GetProject();
      if (project == null || Equals(item, project)) return item.Name;
      var path = item.Location.TryMakeRelativeTo(project.Location);
      return project.Name + "/" + (path == null || path.IsEmpty ? item.Name : path.FullPath.Replace('\\', '/'));
    }

    public static IProjectItem ParseItemName(ISolution solution, string name) =>
      solution.GetAllProjects().SelectMany(p => p.GetAllProjectFiles().Cast<IProjectItem>().Prepend(p))
        .FirstOrDefault(item => PresentInternal(item) == name);
  }
}
