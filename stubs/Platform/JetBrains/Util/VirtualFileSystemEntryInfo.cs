// Stand-in for the vendor platform's VirtualFileSystemEntryInfo: a file-system entry with its
// attributes, times and length.
using System;
using System.IO;

namespace JetBrains.Util
{
  public sealed class VirtualFileSystemEntryInfo
  {
    public VirtualFileSystemEntryInfo(VirtualFileSystemPath path, FileAttributes attributes, DateTime lastWriteTimeUtc, DateTime lastAccessTimeUtc, DateTime creationTimeUtc, long length)
    {
      Path = path;
      Attributes = attributes;
      LastWriteTimeUtc = lastWriteTimeUtc;
      LastAccessTimeUtc = lastAccessTimeUtc;
      CreationTimeUtc = creationTimeUtc;
      Length = length;
    }

    public VirtualFileSystemPath Path { get; }
    public FileAttributes Attributes { get; }
    public DateTime LastWriteTimeUtc { get; }
    public DateTime LastAccessTimeUtc { get; }
    public DateTime CreationTimeUtc { get; }
    public long Length { get; }
  }
}
