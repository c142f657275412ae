// Stand-in for the vendor platform's ZonePart: a zone, one instance a zone interface.
using System;
using System.Collections.Concurrent;

namespace JetBrains.Application.BuildScript.Application.Zones
{
  public sealed class ZonePart
  {
    private static readonly ConcurrentDictionary<Type, ZonePart> ourParts = new ConcurrentDictionary<Type, ZonePart>();

    private ZonePart(Type zoneInterfaceType) { ZoneInterfaceType = zoneInterfaceType; }

    public Type ZoneInterfaceType { get; }

    public static ZonePart Of(Type zoneInterfaceType) => ourParts.GetOrAdd(zoneInterfaceType, type => new ZonePart(type));

    public override string ToString() => ZoneInterfaceType.FullName;
  }
}
