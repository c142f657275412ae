/*
 * Marks the components of this namespace as requiring the C# language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.Rider.Backend.Features.QuickDoc.CSharp
{
  [ZoneMarker]
   public class ZoneMarker : IRequire<ILanguageCSharpZone>
  {
  }
}
