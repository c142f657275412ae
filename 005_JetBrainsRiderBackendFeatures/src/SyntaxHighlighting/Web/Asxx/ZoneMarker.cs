/*
 * Makes the components in this Asxx namespace require the ASP language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.Asp;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Asxx
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageAspZone>
  {
  }
}
