// Stand-in for the vendor platform's ZoneActivatorAttribute: marks a class whose IActivate*,
// IDeactivate* interfaces decide which zones run.
using System;

namespace JetBrains.Application.BuildScript.Application.Zones
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ZoneActivatorAttribute : Attribute
  {
  }
}
