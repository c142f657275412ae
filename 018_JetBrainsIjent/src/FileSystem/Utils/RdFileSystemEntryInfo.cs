/*
 * A read-only view of a remote file system entry. It exposes its flags, its length and its type
 * checks. The timestamps are optional, and the OrThrow variants raise an IOException when one is
 * absent.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Ijent.FileSystem.Utils;

internal readonly struct RdFileSystemEntryInfo(
  [NotNull] JetBrains.Rider.Model.RdFileSystemEntry rdAttributes)
{
  public bool IsReadonly => rdAttributes.IsReadonly;
  public bool IsHidden => rdAttributes.IsHidden;
  public long Length => rdAttributes.Length;
  public bool IsDirectory => rdAttributes.Type == RdFileSystemEntryType.Directory;
  public bool IsSymlink => rdAttributes.Type == RdFileSystemEntryType.SymbolicLink;
  public bool IsFile => rdAttributes.Type == RdFileSystemEntryType.File;

  public DateTime? LastModifiedTime => ToUtcTime(rdAttributes.LastModifiedTime);
  public DateTime? LastAccessTime => ToUtcTime(rdAttributes.LastAccessTime);
  public DateTime? CreationTime => ToUtcTime(rdAttributes.CreationTime);

  public DateTime LastModifiedTimeOrThrow() => LastModifiedTime ?? throw new IOException("Could not get file modification time");
  public DateTime LastAccessTimeOrThrow() => LastAccessTime ?? throw new IOException("Could not get file last access time");
  public DateTime CreationTimeOrThrow() => CreationTime ?? throw new IOException("Could not get file creation time");

  private static DateTime? ToUtcTime(long? milliseconds)
  {
    // The remote times are milliseconds since the Unix epoch. DateTimeOffset is built at offset
    // zero, so the DateTime holds the UTC value. For example, 1000 gives one second after the
    // epoch. A missing time stays null.
    return (milliseconds != null ? DateTimeOffset.FromUnixTimeMilliseconds(milliseconds.Value).DateTime : null);
  }
}
