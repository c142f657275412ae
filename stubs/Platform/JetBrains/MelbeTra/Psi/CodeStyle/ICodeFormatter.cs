// Stand-in for the vendor platform's ICodeFormatter: the formatter of a language's code.
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public interface ICodeFormatter
  {
    IWhitespaceChecker WhitespaceChecker { get; }

    /// <summary>The language whose code it formats.</summary>
    PsiLanguageType LanguageType { get; }

    /// <summary>The changes of whitespace and indents that formatting the ranges of the file makes.</summary>
    JetBrains.MelbeTra.Psi.Format.FormattingChanges CalculateFormattingChanges(System.Collections.Generic.IEnumerable<JetBrains.MelbeTra.Psi.Format.DocumentRangeFormatTask> tasks, IPsiSourceFile sourceFile, JetBrains.MelbeTra.Psi.Format.AdditionalFormatterParameters parameters);
  }
}
