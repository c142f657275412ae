// Stand-in for the vendor platform's FileSystemChangeType: how a file or folder changed.
namespace JetBrains.Util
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
