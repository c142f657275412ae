// Stand-in for the vendor platform's DebugAssemblyInfo: an assembly file whose symbols are looked for.
using JetBrains.Util;

namespace JetBrains.Metadata.Debug.Pdb
{
  public sealed class DebugAssemblyInfo : IDebugAssemblyInfo
  {
    public DebugAssemblyInfo(FileSystemPath assemblyFile) => AssemblyFile = assemblyFile;

    public FileSystemPath AssemblyFile { get; }
  }
}
