// Stand-in for the vendor platform's metadata reader: a generic parameter used in a signature.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataTypeParameterReferenceType : IMetadataTypeParameterReferenceType
  {
    public MetadataTypeParameterReferenceType(IMetadataTypeParameter typeParameter) => TypeParameter = typeParameter;

    public IMetadataTypeParameter TypeParameter { get; }
    public string FullName => TypeParameter.Name;
    public string PresentableName => TypeParameter.Name;
    public override string ToString() => FullName;
  }
}
