// Stand-in for the vendor platform's RouteTemplateLanguage: the language of web routes' templates.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.AspRouteTemplates
{
  public class RouteTemplateLanguage : PsiLanguageType
  {
    public static readonly RouteTemplateLanguage Instance = new RouteTemplateLanguage();
    private RouteTemplateLanguage() : base("ROUTE_TEMPLATE") { }
  }
}
