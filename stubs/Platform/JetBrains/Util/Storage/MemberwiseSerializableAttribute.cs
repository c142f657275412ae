// Stand-in for the vendor platform's MemberwiseSerializableAttribute as another version of the
// platform (the SDK's build scripts) names it: the attribute of JetBrains.Util.Serialization.
using System;

namespace JetBrains.Util.Storage
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
  public sealed class MemberwiseSerializableAttribute : Attribute
  {
  }
}
