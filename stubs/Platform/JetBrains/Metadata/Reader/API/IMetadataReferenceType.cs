// Stand-in for the vendor platform's metadata reader: a managed reference (by-ref) type.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataReferenceType : IMetadataType
  {
    IMetadataType Type { get; }
  }
}
