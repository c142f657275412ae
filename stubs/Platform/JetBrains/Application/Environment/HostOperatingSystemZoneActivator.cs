// Stand-in for the vendor platform's activation of the host's operating-system zone: the Windows NT
// host zone runs where the host runs on Windows.
using System;
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application.Environment
{
  [ZoneActivator]
  public class HostOperatingSystemZoneActivator : IActivateDynamic<IWindowsNtHostZone>
  {
    public bool ActivatorEnabled() => OperatingSystem.IsWindows();
  }
}
