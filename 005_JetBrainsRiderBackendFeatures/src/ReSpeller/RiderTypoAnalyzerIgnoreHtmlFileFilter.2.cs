/*
 * Makes both the typo analyzer and the grammar analyzer skip any file whose PSI language is HTML.
 * It is registered only when the HTML language zone is active and is instantiated for both the
 * solution and the shell.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.ReSpeller.Analyzers;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Html;
using JetBrains.MelbeTra.Psi.Html.Impl.CodeStyle;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [Language(typeof(KnownLanguage), Instantiation.SolutionAndShell)]
  [ZoneMarker(typeof(ILanguageHtmlZone))]
  public class RiderTypoAnalyzerIgnoreHtmlFileFilter : ITypoAnalyzerFileFilter, IGrammarAnalyzerFileFilter
  {
    public bool ShouldSkipFile(IFile file) => file.Language is HtmlLanguage;
  }
}
