// Stand-in for the vendor platform's PartCatalogType: a type of the parts' catalog, by its name.
using System;

namespace JetBrains.Application.Catalogs
{
  public readonly struct PartCatalogType : IEquatable<PartCatalogType>
  {
    private readonly Type myType;

    public PartCatalogType(Type type) { myType = type; }

    public StringSource FullName => new StringSource(myType.FullName);

    public Type Bind() => myType;

    public bool Equals(PartCatalogType other) => myType == other.myType;
    public override bool Equals(object obj) => obj is PartCatalogType other && Equals(other);
    public override int GetHashCode() => myType?.GetHashCode() ?? 0;
  }
}
