// Stand-in for the profiler's ways of opening a snapshot storage.
namespace JetBrains.Profiler.Snapshot.Storage
{
  public enum StreamType
  {
    Reader,
    Writer
  }
}
