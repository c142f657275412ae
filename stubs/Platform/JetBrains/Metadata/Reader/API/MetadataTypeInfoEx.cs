// Stand-in for the vendor platform's metadata helpers on type definitions.
using System;
using System.Linq;
using JetBrains.Metadata.Reader.Impl;

namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataTypeInfoEx
  {
    /// <summary>The type as a signature names it; a generic definition gets its own parameters as arguments.</summary>
    public static IMetadataClassType ToClassType(this IMetadataTypeInfo typeInfo) =>
      new MetadataClassType(typeInfo, typeInfo.TypeParameters.Select(x => (IMetadataType)new MetadataTypeParameterReferenceType(x)).ToArray());

    /// <summary>The methods of the name of the type and of its base types, the type's first.</summary>
    /// <summary>The type's own members: fields, methods, properties, events and nested types.</summary>
    public static System.Collections.Generic.IEnumerable<IMetadataTypeMember> GetMemberInfos(this IMetadataTypeInfo typeInfo) =>
      typeInfo.GetFields().Cast<IMetadataTypeMember>().Concat(typeInfo.GetMethods()).Concat(typeInfo.GetProperties())
        .Concat(typeInfo.GetEvents()).Concat(typeInfo.GetNestedTypes());

    public static System.Collections.Generic.IEnumerable<IMetadataMethod> FindMethodsByNameInHierarchy(this IMetadataTypeInfo typeInfo, string name)
    {
      for (var current = typeInfo; current != null; current = current.Base?.Type)
        foreach (var method in current.GetMethods().Where(x => x.Name == name))
          yield return method;
    }
  }
}
