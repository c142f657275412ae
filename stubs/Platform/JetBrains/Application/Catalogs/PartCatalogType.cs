// Stand-in for the vendor platform's PartCatalogType: a type of the parts' catalog, by its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Catalogs
{
  public readonly struct PartCatalogType : IEquatable<PartCatalogType>
  {
    private readonly Type myType;

    public PartCatalogType(Type type) { myType = type; }

    public StringSource FullName => new StringSource(myType.FullName);

    public StringSource AssemblyQualifiedName => new StringSource(myType.AssemblyQualifiedName);

    /// <summary>The interfaces the type implements, with their type arguments.</summary>
    public IEnumerable<PartCatalogType> GetImplementedInterfaces() => myType.GetInterfaces().Select(i => new PartCatalogType(i));

    public IEnumerable<PartCatalogType> GetGenericArguments() => myType.GetGenericArguments().Select(a => new PartCatalogType(a));

    /// <summary>The attributes of the type of the given attribute type or one derived from it.</summary>
    public IEnumerable<PartCatalogAttribute> GetPartAttributes(Type attributeType) =>
      myType.GetCustomAttributesData().Where(a => attributeType.IsAssignableFrom(a.AttributeType)).Select(a => new PartCatalogAttribute(a));

    public Type Bind() => myType;

    public bool Equals(PartCatalogType other) => myType == other.myType;
    public override bool Equals(object obj) => obj is PartCatalogType other && Equals(other);
    public override int GetHashCode() => myType?.GetHashCode() ?? 0;
  }
}
