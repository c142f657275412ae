// Stand-in for the vendor platform's metadata reader: a pointer type of a signature.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataPointerType : IMetadataPointerType
  {
    public MetadataPointerType(IMetadataType type) => Type = type;

    public IMetadataType Type { get; }
    public string FullName => Type.FullName + "*";
    public string PresentableName => Type.PresentableName + "*";
    public override string ToString() => FullName;
  }
}
