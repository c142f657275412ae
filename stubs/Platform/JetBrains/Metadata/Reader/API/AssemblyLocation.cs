// Stand-in for the vendor platform's metadata reader: where an assembly is read from.
using JetBrains.Util;

namespace JetBrains.Metadata.Reader.API
{
  public sealed record AssemblyLocation(FileSystemPath Path)
  {
    public override string ToString() => Path.FullPath;
  }

  public static class AssemblyLocationEx
  {
    public static AssemblyLocation ToAssemblyLocation(this FileSystemPath path) => new(path);
  }
}
