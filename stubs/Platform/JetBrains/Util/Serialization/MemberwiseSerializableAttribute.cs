// Stand-in for the vendor platform's MemberwiseSerializableAttribute: marks a type that the build
// system serializes member by member (its public fields and properties).
using System;

namespace JetBrains.Util.Serialization
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
  public sealed class MemberwiseSerializableAttribute : Attribute
  {
  }
}
