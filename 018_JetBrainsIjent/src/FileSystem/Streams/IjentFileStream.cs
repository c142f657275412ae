/*
 * A Stream over a remote file handle that is identified by a stream id. The current position is
 * kept only on this side in FilePosition. It is sent with every read and write request, then
 * advanced by the bytes returned or the count written. Every position change goes through the
 * overridable DoSeek, which lets subclasses restrict where the position may go. Closing sends a
 * single Close request, from Dispose or from the finalizer.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent.FileSystem.Utils;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Ijent.FileSystem.Streams;

internal abstract class IjentFileStream(
  [NotNull] InteractionContextModel model,
  int streamId,
  FileAccess access)
  : Stream
{
  private static ILogger ourLog = Logger.GetLogger("IjentFileStream");

  /// <summary>
  /// Synchronous calls give up after 30 seconds. The async calls have no timeout and rely on the
  /// caller's cancellation token.
  /// </summary>
  private static readonly TimeSpan ourRdCallTimeout = TimeSpan.FromSeconds(30);

  private readonly InteractionContextModel myModel = model;
  private readonly int myStreamId = streamId;
  private readonly FileAccess myFileAccess = access;

  private bool myClosed = false;
  /// <summary>
  /// This field is protected so that subclasses can set the starting position, as the append stream
  /// does.
  /// </summary>
  protected long FilePosition = 0;

  public override bool CanSeek => !myClosed;
  public override bool CanRead => !myClosed && (myFileAccess & FileAccess.Read) != 0;
  public override bool CanWrite => !myClosed && (myFileAccess & FileAccess.Write) != 0;

  public override long Length => GetLength();

  public override long Position
  {
    get
    {
      ThrowIfClosed();
      return FilePosition;
    }
    // Assignments go through Seek and DoSeek, so subclass limits also apply to the position
    // advances made after each read and write.
    set => Seek(value, SeekOrigin.Begin);
  }

  ~IjentFileStream()
  {
    Dispose(false);
  }

  public sealed override long Seek(long offset, SeekOrigin origin)
  {
    ThrowIfClosed();

    // For End, the remote length is queried. For example, a length of 50 with an offset of -10
    // gives 40. Any origin other than Begin or End is treated as Current.
    var newPosition = origin switch
    {
      SeekOrigin.Begin => offset,
      SeekOrigin.End => Length + offset,
      _ => FilePosition + offset,
    };
    if (newPosition < 0)
      throw new InvalidOperationException("Seeking before the beginning of the file is not supported.");
    return DoSeek(newPosition);
  }

  /// <inheritdoc/>
  public override int Read(byte[] buffer, int offset, int count)
  {
    ThrowIfClosed();
    ThrowIfCantRead();
    // Asks for up to count bytes at the current position. The reply decides how many bytes were
    // actually read.
    var rdArgs = new RdReadArgs(count, FilePosition, myStreamId);
    var rdResult = RdCallEx.SyncInterruptible(myModel.Read, rdArgs, ourRdCallTimeout, ExchangeMoments.None);
    return ProcessReadResponse(rdResult, buffer, offset);
  }

  /// <inheritdoc/>
  public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
  {
    ThrowIfClosed();
    ThrowIfCantRead();
    var rdArgs = new RdReadArgs(count, FilePosition, myStreamId);
    using var lifetimeDef = new LifetimeDefinition();
    // Cancelling the token terminates this lifetime, which cancels the pending remote call. Both
    // the lifetime and the registration are disposed when the method returns.
    using var registration = cancellationToken.Register(lifetimeDef.Terminate);
    var rdResult = await myModel.Read.Start(lifetimeDef.Lifetime, rdArgs).AsTask();
    return ProcessReadResponse(rdResult, buffer, offset);
  }

  /// <inheritdoc/>
  public override void Write(byte[] buffer, int offset, int count)
  {
    ThrowIfClosed();
    ThrowIfCantWrite();
    var rdArgs = GetWriteArgs(buffer, offset, count);
    var rdResult = RdCallEx.SyncInterruptible(myModel.Write, rdArgs, ourRdCallTimeout, ExchangeMoments.None);
    ProcessWriteResponse(rdResult, count);
  }

  public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
  {
    ThrowIfClosed();
    ThrowIfCantWrite();
    var rdArgs = GetWriteArgs(buffer, offset, count);
    using var lifetimeDef = new LifetimeDefinition();
    using var registration = cancellationToken.Register(lifetimeDef.Terminate);
    var rdResult = await myModel.Write.Start(lifetimeDef.Lifetime, rdArgs).AsTask();
    ProcessWriteResponse(rdResult, count);
  }

  public override void SetLength(long value)
  {
    ThrowIfClosed();
    ThrowIfCantWrite();
    if (value < 0)
      throw new ArgumentOutOfRangeException(nameof(value), "The length of the stream cannot be negative.");

    var rdArgs = new RdTruncateArgs(value, myStreamId);
    RdCallEx.SyncInterruptible(myModel.Truncate, rdArgs, ourRdCallTimeout, ExchangeMoments.None).ThrowIfNotSuccess();
    // After truncation, the position is clamped to the new end. For example, position 80 with a
    // new length of 50 becomes 50.
    if (FilePosition > value)
      FilePosition = value;
  }

  public override void Flush()
  {
    ThrowIfClosed();

    // Remote file operations are not buffered, so flush is a no-op. .NET semantics require that a
    // seek must flush dirty buffers, and again there's no dirty buffers to worry about.
  }

  /// <summary>
  /// The base version only records the position; it never contacts the remote side.
  /// </summary>
  protected virtual long DoSeek(long position)
  {
    FilePosition = position;
    return position;
  }

  protected override void Dispose(bool disposing)
  {
    // The guard makes closing idempotent, so Close is sent at most once even if Dispose and the
    // finalizer both run.
    if (myClosed)
      return;

    myClosed = true;
    myModel.Close(new RdStreamArgs(myStreamId));
  }

  private long GetLength()
  {
    ThrowIfClosed();
    var rdArgs = new RdStreamArgs(myStreamId);
    var result = RdCallEx.SyncInterruptible(myModel.GetLength, rdArgs, ourRdCallTimeout, ExchangeMoments.None);
    return result.GetOrThrow<RdGetLengthSuccess>().Length;
  }

  private int ProcessReadResponse([NotNull] RdVfsOperationResult result, [NotNull] byte[] buffer, int offset)
  {
    var readResult = result.GetOrThrow<RdReadSuccess>();
    // The length of the returned array is the byte count reported to the caller, and 0 means
    // nothing was read.
    var bytesRead = readResult.Bytes.Length;
    Array.Copy(readResult.Bytes, 0, buffer, offset, bytesRead);
    Position += bytesRead;
    return bytesRead;
  }

  [NotNull]
  private RdWriteArgs GetWriteArgs([NotNull] byte[] buffer, int offset, int count)
  {
    // The requested slice is copied out, so the request does not depend on the caller's buffer
    // afterward.
    return new RdWriteArgs(new Span<byte>(buffer, offset, count).ToArray(), FilePosition, myStreamId);
  }

  private void ProcessWriteResponse([NotNull] RdVfsOperationResult result, int bytesWritten)
  {
    result.ThrowIfNotSuccess();
    // The position advances by the requested count, because a successful reply carries no byte
    // count.
    Position += bytesWritten;
  }

  private void ThrowIfClosed()
  {
    if (myClosed)
      throw new ObjectDisposedException("Cannot access a closed file.");
  }

  private void ThrowIfCantRead()
  {
    if ((myFileAccess & FileAccess.Read) == 0)
      throw new NotSupportedException("Reading from this stream is not supported.");
  }

  private void ThrowIfCantWrite()
  {
    if ((myFileAccess & FileAccess.Write) == 0)
      throw new NotSupportedException("Writing to this stream is not supported.");
  }
}
