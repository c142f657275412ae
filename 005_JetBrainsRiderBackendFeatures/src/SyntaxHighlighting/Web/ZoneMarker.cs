/*
 * Marks the components in this namespace as requiring the web PSI language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Web;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IWebPsiLanguageZone>
  {
  }
}
