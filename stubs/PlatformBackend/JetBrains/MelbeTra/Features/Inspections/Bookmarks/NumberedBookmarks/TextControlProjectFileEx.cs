// Stand-in for the vendor platform's helper of the bookmarks: the project file that an editor's
// document stands for in the solution (none for a document of no project file).
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Features.Inspections.Bookmarks.NumberedBookmarks
{
  public static class TextControlProjectFileEx
  {
    public static IProjectFile ToProjectFile(this ITextControl textControl, ISolution solution) =>
      solution.GetComponent<DocumentManager>().TryGetProjectFile(textControl.Document);
  }
}
