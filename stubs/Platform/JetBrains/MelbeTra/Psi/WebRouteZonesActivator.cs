// Stand-in for the vendor platform's activator of its web frameworks' zones: once C# runs, so do the
// MVC support and the language of web routes' templates.
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Psi.Asp.Mvc;
using JetBrains.MelbeTra.Psi.AspRouteTemplates;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.MelbeTra.Psi
{
  [ZoneActivator]
  public class WebRouteZonesActivator : IRequire<ILanguageCSharpZone>, IActivate<IAspMvcZone>, IActivate<ILanguageRouteTemplateZone>
  {
  }
}
