/*
 * Makes the components in this namespace require the JavaScript language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.JavaScript;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.JavaScript
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageJavaScriptZone>
  {
  }
}
