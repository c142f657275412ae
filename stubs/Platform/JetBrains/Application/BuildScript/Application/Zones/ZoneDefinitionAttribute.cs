// Stand-in for the vendor platform's ZoneDefinitionAttribute: marks a zone's type (one that
// implements IZone).
using System;

namespace JetBrains.Application.BuildScript.Application.Zones
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
  public sealed class ZoneDefinitionAttribute : Attribute
  {
  }
}
