// Stand-in for the vendor platform's ILanguageHtmlZone: the zone of the HTML language's support.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Psi.Html
{
  public interface ILanguageHtmlZone : IPsiLanguageZone
  {
  }
}
