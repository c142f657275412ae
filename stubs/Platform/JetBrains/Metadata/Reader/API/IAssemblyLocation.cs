// Stand-in for the vendor platform's IAssemblyLocation: where an assembly is read from.
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public interface IAssemblyLocation
  {
    VirtualFileSystemPath AssemblyPhysicalPath { get; }

    /// <summary>The file that holds the assembly (the assembly's own file, where it is not in an archive).</summary>
    VirtualFileSystemPath ContainerPhysicalPath => AssemblyPhysicalPath;
  }
}
