// Stand-in for the vendor platform's TextControlProjectFileEx: the project file of the document of an editor.
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl;

namespace JetBrains.ProjectModel
{
  public static class TextControlProjectFileEx
  {
    public static IProjectFile ToProjectFile(this ITextControl textControl, ISolution solution) =>
      textControl.Document.GetPsiSourceFile(solution)?.ToProjectFile();
  }
}
