/*
 * Tells both the typo analyzer and the grammar analyzer to skip any file whose language is HTML.
 * It is tied to the HTML language zone by its marker.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Features.ReSpeller.Analyzers;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Html;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [Language(typeof(KnownLanguage))]
  [ZoneMarker(typeof(ILanguageHtmlZone))]
  public class RiderTypoAnalyzerIgnoreHtmlFileFilter : ITypoAnalyzerFileFilter, IGrammarAnalyzerFileFilter
  {
    public bool ShouldSkipFile(IFile file) => file.Language is HtmlLanguage;
  }
}
