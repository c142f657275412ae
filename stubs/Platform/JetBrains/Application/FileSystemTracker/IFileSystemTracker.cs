// Stand-in for the vendor platform's IFileSystemTracker: tells of changes of the files the shell
// watches.
namespace JetBrains.Application.FileSystemTracker
{
  public interface IFileSystemTracker
  {
    void DispatchChange(FileSystemEventPathTrie changes);
  }
}
