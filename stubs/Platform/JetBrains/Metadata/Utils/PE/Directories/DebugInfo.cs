// Stand-in for the vendor platform's DebugInfo: a module's debug information, its kind and the
// identity (guid and age) of its pdb.
using System;

namespace JetBrains.Metadata.Utils.PE.Directories
{
  public sealed class DebugInfo
  {
    public DebugInfo(DebugInfoType type, Guid guid, int age)
    {
      Type = type;
      Guid = guid;
      Age = age;
    }

    public DebugInfoType Type { get; }
    public Guid Guid { get; }
    public int Age { get; }
  }
}
