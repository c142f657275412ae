// Stand-in for the vendor platform's metadata reader: where an assembly is read from (its file).
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public sealed record AssemblyLocation(VirtualFileSystemPath AssemblyPhysicalPath) : IAssemblyLocation
  {
    public override string ToString() => AssemblyPhysicalPath?.FullPath ?? "";
  }

  public static class AssemblyLocationEx
  {
    public static AssemblyLocation ToAssemblyLocation(this FileSystemPath path) => new(path.ToVirtualFileSystemPath());

    public static AssemblyLocation ToAssemblyLocation(this VirtualFileSystemPath path) => new(path);
  }
}
