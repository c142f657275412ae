// Stand-in for the vendor platform's metadata reader: a resource of an assembly's manifest, by its name.

namespace JetBrains.Metadata.Reader.API
{
  public interface IMetadataManifestResource
  {
    string Name { get; }

    /// <summary>Where the resource's data is: null where the assembly does not embed it.</summary>
    IMetadataManifestResourceDisposition GetDisposition();
  }
}
