// Stand-in for the vendor platform's ProjectItemOccurrence: an occurrence that is an item of a project.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class ProjectItemOccurrence : IOccurrence
  {
    public ProjectItemOccurrence(IProjectItem projectItem) => ProjectItem = projectItem;

    public IProjectItem ProjectItem { get; }
    public string DumpToString() => ProjectItem.Name;
    public bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.Default) => false;
  }
}
