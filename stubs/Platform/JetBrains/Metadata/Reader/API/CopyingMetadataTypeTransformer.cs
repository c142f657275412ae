// Stand-in for the vendor platform's metadata reader: rebuilds a signature's type part by part;
// a subclass replaces the parts it overrides.
using System.Linq;
using JetBrains.Metadata.Reader.Impl;

namespace JetBrains.Metadata.Reader.API
{
  public class CopyingMetadataTypeTransformer
  {
    public IMetadataType Transform(IMetadataType type) => type switch
    {
      IMetadataClassType classType => TransformClassType(classType),
      IMetadataArrayType arrayType => TransformArrayType(arrayType),
      IMetadataPointerType pointerType => TransformPointerType(pointerType),
      IMetadataReferenceType referenceType => TransformReferenceType(referenceType),
      IMetadataTypeParameterReferenceType parameterType => TransformTypeParameterReferenceType(parameterType),
      _ => type
    };

    public virtual IMetadataType TransformClassType(IMetadataClassType classType) =>
      classType.Arguments.Length == 0 ? classType : new MetadataClassType(classType.Type, classType.Arguments.Select(Transform).ToArray());

    public virtual IMetadataType TransformArrayType(IMetadataArrayType arrayType) =>
      new MetadataArrayType(Transform(arrayType.ElementType), arrayType.Rank, arrayType.IsVector);

    public virtual IMetadataType TransformPointerType(IMetadataPointerType pointerType) => new MetadataPointerType(Transform(pointerType.Type));

    public virtual IMetadataType TransformReferenceType(IMetadataReferenceType referenceType) => new MetadataReferenceType(Transform(referenceType.Type));

    public virtual IMetadataType TransformTypeParameterReferenceType(IMetadataTypeParameterReferenceType typeParameterReferenceType) => typeParameterReferenceType;
  }
}
