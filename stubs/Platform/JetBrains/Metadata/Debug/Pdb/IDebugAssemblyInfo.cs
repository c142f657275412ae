// Stand-in for the vendor platform's IDebugAssemblyInfo: the assembly whose symbols are looked for.
using JetBrains.Util;

namespace JetBrains.Metadata.Debug.Pdb
{
  public interface IDebugAssemblyInfo
  {
    FileSystemPath AssemblyFile { get; }
  }
}
