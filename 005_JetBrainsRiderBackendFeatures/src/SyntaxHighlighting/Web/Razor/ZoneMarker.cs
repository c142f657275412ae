/*
 * Marks the components in this namespace as requiring the Razor language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.Razor;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Razor
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageRazorZone>
  {
  }
}
