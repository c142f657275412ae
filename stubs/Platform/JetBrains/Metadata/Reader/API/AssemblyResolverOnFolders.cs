// Stand-in for the vendor platform's AssemblyResolverOnFolders: resolves an assembly reference to
// the assembly of that name in one of its folders (read through the metadata provider).
using System.Collections.Generic;
using JetBrains.Metadata.Access;
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public sealed class AssemblyResolverOnFolders
  {
    public AssemblyResolverOnFolders(IMetadataProvider provider, params VirtualFileSystemPath[] folders)
    {
      Folders = folders;
    }

    public IReadOnlyList<VirtualFileSystemPath> Folders { get; }
  }
}
