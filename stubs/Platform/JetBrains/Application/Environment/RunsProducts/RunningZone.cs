// Stand-in for the vendor platform's record of one zone that the running product has active.
using System;

namespace JetBrains.Application.Environment.RunsProducts
{
  public sealed class RunningZone
  {
    public RunningZone(Type zoneInterfaceType) { ZoneInterfaceType = zoneInterfaceType; }
    public Type ZoneInterfaceType { get; }
    public override string ToString() => ZoneInterfaceType.FullName;
  }
}
