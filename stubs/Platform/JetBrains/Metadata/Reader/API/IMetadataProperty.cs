// Stand-in for the vendor platform's metadata reader: a property definition.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataProperty : IMetadataTypeMember
  {
    IMetadataType Type { get; }

    IMetadataMethod Getter { get; }

    IMetadataMethod Setter { get; }
  }
}
