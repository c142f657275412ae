/*
 * Marks the components in this namespace as requiring the HTML language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.Html;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Html
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageHtmlZone>
  {
  }
}
