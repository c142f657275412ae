// Stand-in for the vendor platform's MetadataProviderFactory: the provider that reads the metadata
// of assembly files.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Access
{
  public static class MetadataProviderFactory
  {
    public static IMetadataProvider DefaultProvider { get; } = new FileMetadataProvider();

    private sealed class FileMetadataProvider : IMetadataProvider
    {
      private readonly MetadataLoader myLoader = new MetadataLoader();

      public IMetadataAccess GetFromAssemblyLocation(AssemblyLocation location) => myLoader.TryLoadFrom(location)?.MetadataAccess;
    }
  }
}
