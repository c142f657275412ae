// Stand-in for the vendor platform's metadata reader: an entity of an assembly that carries
// custom attributes.
using JetBrains.Metadata.Access;
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataEntity
  {
    MetadataToken Token { get; }

    IMetadataCustomAttribute[] CustomAttributes { get; }

    bool HasCustomAttribute(string attributeFullName);
  }
}
