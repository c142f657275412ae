// Stand-in for the vendor platform's FileSystemEvent: a change a watcher saw, by path relative to
// its folder.
namespace JetBrains.Util
{
  public sealed class FileSystemEvent
  {
    public enum Kind
    {
      Created,
      Removed,
      Changed
    }

    private FileSystemEvent(JetFileSystemWatcher watcher, string relativePath, Kind type)
    {
      Watcher = watcher;
      RelativePath = relativePath;
      Type = type;
    }

    public JetFileSystemWatcher Watcher { get; }
    public string RelativePath { get; }
    public Kind Type { get; }

    public static FileSystemEvent CreateFileCreatedEvent(JetFileSystemWatcher watcher, string relativePath) => new FileSystemEvent(watcher, relativePath, Kind.Created);
    public static FileSystemEvent CreateFileRemovedEvent(JetFileSystemWatcher watcher, string relativePath) => new FileSystemEvent(watcher, relativePath, Kind.Removed);
    public static FileSystemEvent CreateFileChangedEvent(JetFileSystemWatcher watcher, string relativePath) => new FileSystemEvent(watcher, relativePath, Kind.Changed);
  }
}
