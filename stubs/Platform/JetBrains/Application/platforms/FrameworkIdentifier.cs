// Stand-in for the vendor platform's FrameworkIdentifier: the identifier of a .NET framework (the
// first part of a target framework's full name, as ".NETFramework"), with the known ones.
using System;

namespace JetBrains.Application.platforms
{
  public sealed class FrameworkIdentifier : IEquatable<FrameworkIdentifier>
  {
    public static readonly FrameworkIdentifier NetFramework = new FrameworkIdentifier(".NETFramework");
    public static readonly FrameworkIdentifier NetStandart = new FrameworkIdentifier(".NETStandard");
    public static readonly FrameworkIdentifier Portable = new FrameworkIdentifier(".NETPortable");
    public static readonly FrameworkIdentifier NetCoreApp = new FrameworkIdentifier(".NETCoreApp");
    public static readonly FrameworkIdentifier MonoAndroid = new FrameworkIdentifier("MonoAndroid");

    public FrameworkIdentifier(string name) { Name = name; }

    public string Name { get; }

    public static implicit operator string(FrameworkIdentifier identifier) => identifier?.Name;
    public static bool operator ==(FrameworkIdentifier left, FrameworkIdentifier right) => Equals(left, right);
    public static bool operator !=(FrameworkIdentifier left, FrameworkIdentifier right) => !Equals(left, right);
    public bool Equals(FrameworkIdentifier other) => other is not null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => obj is FrameworkIdentifier other && Equals(other);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? "");
    public override string ToString() => Name;
  }
}
