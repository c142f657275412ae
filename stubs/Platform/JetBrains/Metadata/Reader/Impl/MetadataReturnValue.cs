// Stand-in for the vendor platform's metadata reader: the return value of a method.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataReturnValue : IMetadataReturnValue
  {
    public MetadataReturnValue(IMetadataType type) => Type = type;

    public IMetadataType Type { get; }
  }
}
