/*
 * Makes the typo analyzer skip every file whose PSI language is HTML; the zone marker ties the
 * filter to the HTML language zone.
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
  public class RiderTypAnalyzerFileFilter : ITypoAnalyzerFileFilter
  {
    public bool ShouldSkipFile(IFile file)
    {
      return file.Language is HtmlLanguage;
    }
  }
}
