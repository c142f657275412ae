// Stand-in for the vendor platform's VirtualDirectoryEntryData: an entry of a directory listing,
// by its path relative to the listed folder.
using System;
using System.IO;

namespace JetBrains.Util
{
  public sealed class VirtualDirectoryEntryData
  {
    public VirtualDirectoryEntryData(VirtualFileSystemPath parent, RelativePath relativePath, DateTime lastWriteTimeUtc, DateTime creationTimeUtc, DateTime lastAccessTimeUtc, ulong length, FileAttributes attributes)
    {
      Parent = parent;
      RelativePath = relativePath;
      LastWriteTimeUtc = lastWriteTimeUtc;
      CreationTimeUtc = creationTimeUtc;
      LastAccessTimeUtc = lastAccessTimeUtc;
      Length = length;
      Attributes = attributes;
    }

    public VirtualFileSystemPath Parent { get; }
    public RelativePath RelativePath { get; }
    public DateTime LastWriteTimeUtc { get; }
    public DateTime CreationTimeUtc { get; }
    public DateTime LastAccessTimeUtc { get; }
    public ulong Length { get; }
    public FileAttributes Attributes { get; }

    public VirtualFileSystemPath GetAbsolutePath() => Parent / RelativePath;
  }
}
