// Stand-in for the vendor platform's FileSystemChangeDelta: a change of a file or folder (its path
// before and after), with the changes below it.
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

    public override string ToString() => $"{ChangeType} {NewPath}";
  }
}
