// Stand-in for the vendor platform's metadata type helpers.
namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataTypeEx
  {
    /// <summary>Two signature types are equal when they name the same type with the same arguments.</summary>
    public static bool IsEqualTo(this IMetadataType type, IMetadataType other) =>
      ReferenceEquals(type, other) || type != null && other != null && type.GetType() == other.GetType() && type.FullName == other.FullName;

    public static IMetadataType Transform(this IMetadataType type, CopyingMetadataTypeTransformer transformer) => transformer.Transform(type);

    /// <summary>The generic definition of the class type (its type with its own parameters as arguments).</summary>
    public static IMetadataType GetGenericTypeDefinition(this IMetadataClassType type) => type.Type.ToClassType();

    /// <summary>The base class of a class type, with the type's generic arguments put in; null for other types and at System.Object.</summary>
    /// <summary>The type's base classes with its generic arguments, the nearest first (not the type itself).</summary>
    public static System.Collections.Generic.IEnumerable<IMetadataType> GetBaseTypes(this IMetadataType type)
    {
      for (var current = type.GetBaseType(); current != null; current = current.GetBaseType())
        yield return current;
    }

    /// <summary>The generic arguments of a class or struct type; null for a type of none.</summary>
    public static IMetadataType[] GetGenericArgumentsForType(this IMetadataType type) =>
      type is IMetadataClassType { Arguments.Length: > 0 } classType ? classType.Arguments : null;

    public static IMetadataType GetBaseType(this IMetadataType type) =>
      type is IMetadataClassType { Type.Base: { } baseType } classType
        ? baseType.SubstituteGenericArguments(MetadataUtil.GetSubstitutionDictionary(classType))
        : null;
  }
}
