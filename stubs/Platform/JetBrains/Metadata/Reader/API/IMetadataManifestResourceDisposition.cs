// Stand-in for the vendor platform's metadata reader: the data of a resource that an assembly embeds.
using System.IO;

namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataManifestResourceDisposition
  {
    /// <summary>A stream of the resource's data.</summary>
    Stream CreateResourceReader();
  }
}
