// Stand-in for the vendor platform's reflection-based protocol models: marks a model class whose
// members (properties, signals, maps, lists, sets, calls) are made by reflection.
using System;

namespace JetBrains.Rd.Reflection
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
  public sealed class RdModelAttribute : Attribute
  {
  }
}
