// Stand-in for the vendor platform's raw metadata access: opens the metadata of assembly files.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Access
{
  public interface IMetadataProvider
  {
    /// <summary>The metadata of the assembly file; null when it is missing or not an assembly.</summary>
    IMetadataAccess GetFromAssemblyLocation(AssemblyLocation location);
  }
}
