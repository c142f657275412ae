/*
 * Zone marker that loads this namespace's components only when both the AI zone and the Razor
 * language zone are present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.Rider.Backend.Features.AI.Intentions.Razor;

[ZoneMarker]
public class ZoneMarker: IRequire<IArtificialIntelligenceZone>,
                         IRequire<ILanguageRazorZone>
{
}
