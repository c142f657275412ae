/*
 * Makes the components in this namespace require the CSS language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.Css;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.CSS
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageCssZone>
  {
  }
}
