// Stand-in for the vendor platform's metadata reader: a custom modifier of a signature's type
// (modreq, modopt); the stand-in's reader decodes none.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataTypeModifier
  {
    IMetadataType Modifier { get; }
  }
}
