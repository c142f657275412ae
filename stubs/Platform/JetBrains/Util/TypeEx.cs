// Stand-in for the vendor platform's type extensions: the interfaces of a type.
using System;
using System.Linq;

namespace JetBrains.Util
{
  public static class TypeEx
  {
    /// <summary>The interfaces the type implements: all of them with inherited, else those not already implemented by its base type.</summary>
    public static Type[] GetInterfaces(this Type type, bool inherited) =>
      inherited || type.BaseType == null ? type.GetInterfaces() : type.GetInterfaces().Except(type.BaseType.GetInterfaces()).ToArray();
  }
}
