// Stand-in for the vendor platform's metadata reader: an unmanaged pointer type.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataPointerType : IMetadataType
  {
    IMetadataType Type { get; }
  }
}
