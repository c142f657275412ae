// Stand-in for the vendor platform's helpers from an editor to the code model: the source files of its document.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Psi
{
  public static class TextControlSourceFilesEx
  {
    public static IEnumerable<IPsiSourceFile> TryGetSourceFiles(this ITextControl textControl, ISolution solution)
    {
      var sourceFile = textControl?.Document?.GetPsiSourceFile(solution);
      if (sourceFile != null) yield return sourceFile;
    }
  }
}
