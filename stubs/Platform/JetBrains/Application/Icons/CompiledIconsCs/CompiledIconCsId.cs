// Stand-in for the vendor platform's CompiledIconCsId: the id of an icon that a class stands for,
// by the class's full name.
using System;
using JetBrains.UI.Icons;

namespace JetBrains.Application.Icons.CompiledIconsCs
{
  public sealed class CompiledIconCsId : IconId, IEquatable<CompiledIconCsId>
  {
    private readonly Type myType;

    public CompiledIconCsId(Type type)
    {
      myType = type;
      FullName = type.FullName;
    }

    public string FullName { get; }
    public Type BindToIconClassRuntimeType() => myType;
    public bool Equals(CompiledIconCsId other) => other != null && other.FullName == FullName;
    public override bool Equals(object obj) => Equals(obj as CompiledIconCsId);
    public override int GetHashCode() => FullName.GetHashCode();
    public override string ToString() => FullName;
  }
}
