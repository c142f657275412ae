// Stand-in for the profiler's storage descriptor of a snapshot kept on disk: its index file.
using JetBrains.Util;

namespace JetBrains.Profiler.Snapshot.Interface.Storage
{
  public sealed class FileSystemStorageDescriptor
  {
    public FileSystemStorageDescriptor(FileSystemPath indexFile) { IndexFile = indexFile; }

    public FileSystemPath IndexFile { get; }
  }
}
