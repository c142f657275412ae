// Stand-in for the vendor platform's metadata reader: an event definition.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataEvent : IMetadataTypeMember
  {
    IMetadataType Type { get; }

    IMetadataMethod Adder { get; }

    IMetadataMethod Remover { get; }
  }
}
