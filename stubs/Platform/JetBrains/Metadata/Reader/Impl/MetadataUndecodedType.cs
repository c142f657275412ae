// Stand-in for the vendor platform's metadata reader: a type a signature names in a form the reader does not decode.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  public sealed class MetadataUndecodedType : IMetadataType
  {
    public static readonly MetadataUndecodedType Instance = new();

    private MetadataUndecodedType()
    {
    }

    public string FullName => "?";
    public string PresentableName => "?";
  }
}
