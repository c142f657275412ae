// Stand-in for the vendor platform's metadata reader: a by-ref type of a signature.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataReferenceType : IMetadataReferenceType
  {
    public MetadataReferenceType(IMetadataType type) => Type = type;

    public IMetadataType Type { get; }
    public string FullName => Type.FullName + "&";
    public string PresentableName => "ref " + Type.PresentableName;
    public override string ToString() => FullName;
  }
}
