/*
 * Marks this namespace's components as needing both the HTML language zone and the daemon zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Html;

namespace JetBrains.Rider.Backend.Features.Daemon.Web.Config
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageHtmlZone>, IRequire<DaemonZone>
  {
  }
}
