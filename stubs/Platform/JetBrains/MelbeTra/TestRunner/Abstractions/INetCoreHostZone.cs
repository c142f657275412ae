// Stand-in for the vendor platform's INetCoreHostZone: the zone of a product that runs on .NET (not on
// the .NET Framework); its activator turns it on where the runtime is .NET.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  [ZoneDefinition]
  public interface INetCoreHostZone : IZone
  {
  }
}
