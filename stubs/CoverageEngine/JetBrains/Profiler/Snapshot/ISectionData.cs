// Stand-in for the profiler's data of a snapshot section, read from and written to its bytes.
using System.IO;

namespace JetBrains.Profiler.Snapshot
{
  public interface ISectionData
  {
    void Read(BinaryReader reader);
    void Write(BinaryWriter writer);
  }
}
