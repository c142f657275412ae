/*
 * Components in this namespace require the C# language zone before they load.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CSharpFileLayout
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageCSharpZone>
  {
  }
}
