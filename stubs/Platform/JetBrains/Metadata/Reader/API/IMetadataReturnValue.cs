// Stand-in for the vendor platform's metadata reader: the return value of a method.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataReturnValue
  {
    IMetadataType Type { get; }
  }
}
