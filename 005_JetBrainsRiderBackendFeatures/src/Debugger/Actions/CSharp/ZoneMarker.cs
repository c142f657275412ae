/*
 * Declares that the debugger actions in this namespace require the C# language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions.CSharp
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageCSharpZone>
  {
  }
}
