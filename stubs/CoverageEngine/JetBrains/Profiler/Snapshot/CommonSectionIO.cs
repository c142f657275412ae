// Stand-in for the profiler's reading and writing of the data of snapshot sections.
using System.IO;
using JetBrains.Profiler.Snapshot.Storage;

namespace JetBrains.Profiler.Snapshot
{
  public static class CommonSectionIO
  {
    public static T ReadSection<T>(SnapshotStorageSection section) where T : ISectionData, new()
    {
      var data = new T();
      using var reader = new BinaryReader(new MemoryStream(section.Data));
      data.Read(reader);
      return data;
    }

    public static SnapshotStorageSection WriteSection(ushort type, ISectionData data)
    {
      var stream = new MemoryStream();
      using (var writer = new BinaryWriter(stream)) data.Write(writer);
      return new SnapshotStorageSection(type, stream.ToArray());
    }
  }
}
