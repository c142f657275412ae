// Stand-in for the vendor platform's metadata reader: makes the types of signatures.
using JetBrains.Metadata.Reader.Impl;

namespace JetBrains.Metadata.Reader.API
{
  public static class MetadataTypeFactory
  {
    public static IMetadataClassType CreateClassType(IMetadataTypeInfo type, IMetadataType[] arguments, IMetadataTypeModifier[] modifiers, bool pinned) =>
      new MetadataClassType(type, arguments);

    public static IMetadataType CreateTypeParameterReferenceType(IMetadataTypeParameter typeParameter, IMetadataTypeModifier[] modifiers = null, bool pinned = false) =>
      new MetadataTypeParameterReferenceType(typeParameter);

    /// <summary>A type a signature names in a form the reader does not decode.</summary>
    public static IMetadataType CreateUndecodedType() => MetadataUndecodedType.Instance;
  }
}
