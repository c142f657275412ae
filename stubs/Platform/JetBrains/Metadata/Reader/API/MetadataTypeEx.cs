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
    public static IMetadataType GetBaseType(this IMetadataType type) =>
      type is IMetadataClassType { Type.Base: { } baseType } classType
        ? baseType.SubstituteGenericArguments(MetadataUtil.GetSubstitutionDictionary(classType))
        : null;
  }
}
