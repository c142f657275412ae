// Stand-in for the vendor platform's ResxEditorFileChanger: the changes of the resource files that the
// editor's views make (none of the stand-in's views change a file).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  [SolutionComponent]
  public class ResxEditorFileChanger
  {
  }
}
