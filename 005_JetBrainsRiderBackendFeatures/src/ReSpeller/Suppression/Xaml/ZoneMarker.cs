/*
 * Ties this namespace's components to the XAML language zone, so they depend on that zone being
 * present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.MelbeTra.Psi.Xaml.LanguageService;
using JetBrains.Rider.Backend.Features.Inspections.Suppression;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Suppression.Xaml;

[ZoneMarker]
public class ZoneMarker : IRequire<ILanguageXamlZone>
{
}
