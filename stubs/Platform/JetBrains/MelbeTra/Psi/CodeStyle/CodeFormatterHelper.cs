// Stand-in for the vendor platform's CodeFormatterHelper: formats a range of a syntax tree with its
// language's formatter. The formatting engine is the code model's, which is not here: a file without
// a tree, or of a language without a formatter, is left as it is, and so is every tree of the stand-in.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public static class CodeFormatterHelper
  {
    public static void FormatFileRange(IFile file, TreeTextRange range, CodeFormatProfile profile)
    {
    }

    /// <summary>Formats the range of a document in the language's trees with the default profile (none here: it is left as it is).</summary>
    public static void Format(PsiLanguageType language, JetBrains.ProjectModel.ISolution solution, JetBrains.DocumentModel.DocumentRange range)
    {
    }

    /// <summary>Formats the range of a document in the language's trees (none here: it is left as it is).</summary>
    public static void Format(PsiLanguageType language, JetBrains.ProjectModel.ISolution solution, JetBrains.DocumentModel.DocumentRange range,
      CodeFormatProfile profile, bool extendToWholeLines, bool formatInjections, JetBrains.Application.Progress.IProgressIndicator progress)
    {
    }
  }
}
