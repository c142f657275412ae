/*
 * Zone marker declaring that code in this namespace needs both the Razor language zone and the web
 * PSI zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Razor;

namespace JetBrains.Rider.Backend.Features.AICore.ErrorCheck.Razor
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<ILanguageRazorZone>, IRequire<IWebPsiLanguageZone>
    {
    }
}
