// Stand-in for the vendor platform's MetadataTypeUtil: generic substitution in signature types.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Metadata.Reader.Impl;

namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataTypeUtil
  {
    /// <summary>The generic type definition made with the arguments (as many as it has parameters).</summary>
    public static IMetadataType MakeGenericType(IMetadataClassType definition, IMetadataType[] arguments) =>
      new MetadataClassType(definition.Type, arguments.Take(definition.Type.TypeParameters.Length).ToArray());

    /// <summary>Replaces every generic parameter that the map names by its argument, at any depth.</summary>
    public static IMetadataType SubstituteGenericArguments(this IMetadataType type, IDictionary<IMetadataTypeParameter, IMetadataType> substitution) => type switch
    {
      IMetadataTypeParameterReferenceType parameter =>
        substitution.FirstOrDefault(x => x.Key.Name == parameter.TypeParameter.Name && x.Key.Index == parameter.TypeParameter.Index
                                         && (x.Key.MethodOwner == null) == (parameter.TypeParameter.MethodOwner == null)).Value ?? type,
      IMetadataClassType classType when classType.Arguments.Length > 0 =>
        new MetadataClassType(classType.Type, classType.Arguments.Select(x => x.SubstituteGenericArguments(substitution)).ToArray()),
      IMetadataArrayType arrayType => new MetadataArrayType(arrayType.ElementType.SubstituteGenericArguments(substitution), arrayType.Rank, arrayType.IsVector),
      IMetadataPointerType pointerType => new MetadataPointerType(pointerType.Type.SubstituteGenericArguments(substitution)),
      IMetadataReferenceType referenceType => new MetadataReferenceType(referenceType.Type.SubstituteGenericArguments(substitution)),
      _ => type
    };
  }
}
