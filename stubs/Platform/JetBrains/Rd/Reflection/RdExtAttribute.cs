// Stand-in for the vendor platform's RdExtAttribute: marks a model whose members the reflection
// serializers bind.
using System;

namespace JetBrains.Rd.Reflection
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class RdExtAttribute : Attribute
  {
  }
}
