/*
 * Marks this namespace's components as requiring the C# language zone.
 */
#nullable enable
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.Rider.Backend.Features.Refactorings.GlobalUsings
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageCSharpZone>
  {
  }
}
