// Stand-in for the vendor platform's ILanguageRouteTemplateZone: the zone of the web routes' templates
// language.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.AspRouteTemplates
{
  public interface ILanguageRouteTemplateZone : IPsiLanguageZone
  {
  }
}
