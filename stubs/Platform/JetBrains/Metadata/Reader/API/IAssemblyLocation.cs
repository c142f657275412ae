// Stand-in for the vendor platform's IAssemblyLocation: where an assembly is read from.
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public interface IAssemblyLocation
  {
    VirtualFileSystemPath AssemblyPhysicalPath { get; }
  }
}
