// Stand-in for the vendor platform's FileSystemChangeDelta: the change of one path of the file
// system, with the changes below it (of a folder).
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public sealed class FileSystemChangeDelta
  {
    public FileSystemChangeDelta(IList<FileSystemChangeDelta> children, FileSystemChangeType changeType, VirtualFileSystemPath oldPath, VirtualFileSystemPath newPath)
    {
      Children = children ?? new List<FileSystemChangeDelta>();
      ChangeType = changeType;
      OldPath = oldPath;
      NewPath = newPath;
    }

    public IList<FileSystemChangeDelta> Children { get; }
    public FileSystemChangeType ChangeType { get; }
    public VirtualFileSystemPath OldPath { get; }
    public VirtualFileSystemPath NewPath { get; }

    /// <summary>This delta and those below it, depth first.</summary>
    public IEnumerable<FileSystemChangeDelta> GetFlattenedDeltas()
    {
      yield return this;
      foreach (var child in Children)
        foreach (var delta in child.GetFlattenedDeltas())
          yield return delta;
    }

    public override string ToString() => ChangeType + " " + NewPath;
  }
}
