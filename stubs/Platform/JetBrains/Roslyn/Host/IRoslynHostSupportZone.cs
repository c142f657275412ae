// Stand-in for the vendor platform's zone of the analyzer worker's support in the IDE backend.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Roslyn.Host
{
  public interface IRoslynHostSupportZone : IZone
  {
  }
}
