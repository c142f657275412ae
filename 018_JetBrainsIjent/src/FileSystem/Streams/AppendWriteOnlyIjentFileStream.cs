/*
 * A write-only stream for Append mode. It starts at the file's length at open time and refuses any
 * truncation or seek below that point, so bytes that existed before opening cannot be changed. For
 * example, with an initial length of 100, seeking to 99 throws, while seeking to 100 or beyond is
 * allowed.
 */
using System.IO;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Ijent.FileSystem.Streams;

internal class AppendWriteOnlyIjentFileStream : WriteOnlyIjentFileStream
{
  private readonly long myAppendStart;

  public AppendWriteOnlyIjentFileStream(
    [NotNull] InteractionContextModel model,
    int streamId,
    long initialLength)
    : base(model, streamId)
  {
    // The position starts at the old end of the file, so the first write appends.
    myAppendStart = FilePosition = initialLength;
  }

  public override void SetLength(long value)
  {
    if (value < myAppendStart)
      throw new IOException("Unable to truncate data that previously existed in a file opened in Append mode.");
    base.SetLength(value);
  }

  protected override long DoSeek(long position)
  {
    if (position < myAppendStart)
      throw new IOException("Unable seek backward to overwrite data that previously existed in a file opened in Append mode.");
    return base.DoSeek(position);
  }
}
