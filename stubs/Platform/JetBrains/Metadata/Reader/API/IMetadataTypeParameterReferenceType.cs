// Stand-in for the vendor platform's metadata reader: a use of a type's or method's generic
// parameter in a signature.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataTypeParameterReferenceType : IMetadataType
  {
    IMetadataTypeParameter TypeParameter { get; }
  }
}
