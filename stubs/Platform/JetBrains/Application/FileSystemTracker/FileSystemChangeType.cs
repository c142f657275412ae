// Stand-in for the vendor platform's FileSystemChangeType: how a path of the file system changed.
namespace JetBrains.Application.FileSystemTracker
{
  public enum FileSystemChangeType
  {
    ADDED,
    DELETED,
    CHANGED,
    RENAMED,
    SUBTREE_CHANGED,
    UNKNOWN
  }
}
