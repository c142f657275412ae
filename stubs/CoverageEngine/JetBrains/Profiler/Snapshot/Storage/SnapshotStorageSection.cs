// Stand-in for a section of a snapshot storage: its type and its bytes.
namespace JetBrains.Profiler.Snapshot.Storage
{
  public sealed class SnapshotStorageSection
  {
    public SnapshotStorageSection(ushort type, byte[] data)
    {
      Type = type;
      Data = data;
    }

    public ushort Type { get; }
    public byte[] Data { get; }
  }
}
