// Stand-in for the vendor platform's reflection-based protocol models: marks a model that both
// sides bind at the top of a protocol.
using System;

namespace JetBrains.Rd.Reflection
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
  public sealed class RdExtAttribute : Attribute
  {
  }
}
