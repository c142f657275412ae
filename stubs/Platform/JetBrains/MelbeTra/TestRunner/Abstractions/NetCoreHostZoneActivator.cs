// Stand-in for the vendor platform's activator of the .NET host zone: on when the process runs on .NET.
using System.Runtime.InteropServices;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;

namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  [ZoneActivator]
  public class NetCoreHostZoneActivator : IActivateDynamic<INetCoreHostZone>
  {
    public bool ActivatorEnabled() => !RuntimeInformation.FrameworkDescription.StartsWith(".NET Framework");
  }
}
