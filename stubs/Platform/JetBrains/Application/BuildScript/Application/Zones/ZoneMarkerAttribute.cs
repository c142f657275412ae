// Stand-in for the vendor platform's ZoneMarkerAttribute. On a class that implements IRequire<Z>,
// it names the zones that every component of its namespace (and the namespaces below) needs; on
// a component, the zones given here are what that component needs.
using System;

namespace JetBrains.Application.BuildScript.Application.Zones
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
  public sealed class ZoneMarkerAttribute : Attribute
  {
    public ZoneMarkerAttribute(params Type[] zones) { Zones = zones ?? Type.EmptyTypes; }
    public Type[] Zones { get; }
  }
}
