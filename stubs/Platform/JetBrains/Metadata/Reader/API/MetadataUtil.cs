// Stand-in for the vendor platform's MetadataUtil: lookups between signature types and their
// definitions.
using System.Collections.Generic;

namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataUtil
  {
    /// <summary>The definition of a class type (of an array's element type for arrays); null for other types.</summary>
    public static IMetadataTypeInfo GetTypeInfoForMetadataType(IMetadataType type) => type switch
    {
      IMetadataClassType classType => classType.Type,
      IMetadataArrayType arrayType => GetTypeInfoForMetadataType(arrayType.ElementType),
      _ => null
    };

    /// <summary>Maps each generic parameter of the class type's definition to the argument the type gives it.</summary>
    public static IDictionary<IMetadataTypeParameter, IMetadataType> GetSubstitutionDictionary(IMetadataClassType classType)
    {
      var result = new Dictionary<IMetadataTypeParameter, IMetadataType>();
      var parameters = classType.Type.TypeParameters;
      for (var i = 0; i < parameters.Length && i < classType.Arguments.Length; i++)
        result[parameters[i]] = classType.Arguments[i];
      return result;
    }
  }
}
