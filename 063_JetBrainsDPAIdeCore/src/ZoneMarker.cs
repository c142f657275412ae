using DPA.Core;
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DPA.Ide.Core
{
  /// <summary>The IDE side of the runtime analysis runs where the analysis is on.</summary>
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDpaZone>
  {
  }
}
