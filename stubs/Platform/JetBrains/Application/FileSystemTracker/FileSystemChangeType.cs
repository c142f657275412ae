// Stand-in for the vendor platform's FileSystemChangeType: how a file or folder changed.
namespace JetBrains.Application.FileSystemTracker
{
  public enum FileSystemChangeType
  {
    ADDED,
    DELETED,
    CHANGED,
    RENAMED
  }
}
