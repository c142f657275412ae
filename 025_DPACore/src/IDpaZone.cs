using JetBrains.Application.BuildScript.Application.Zones;

namespace DPA.Core
{
  /// <summary>The zone of the runtime analysis: its components load only where it is active.</summary>
  [ZoneDefinition]
  public interface IDpaZone : IZone
  {
  }
}
