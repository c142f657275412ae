// Stand-in for the vendor platform's features the IDE frontend replaces zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public interface ReplaceableByIntelliJPlatformZone : IZone
  {
  }
}
