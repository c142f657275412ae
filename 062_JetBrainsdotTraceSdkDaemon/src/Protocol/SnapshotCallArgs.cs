using JetBrains.Common.Util;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.Serialization;

namespace JetBrains.dotTrace.SdkDaemon.Protocol
{
  /// <summary>
  /// Wrapping any per-call request in a SnapshotCallArgs which adds the
  /// snapshot <see cref="InterProcessHandle"/> so a single endpoint serves
  /// every loaded snapshot.
  /// </summary>
  public sealed class SnapshotCallArgs<T>
  {
    public T Args { get; }
    public InterProcessHandle Handle { get; }

    public SnapshotCallArgs(T args, InterProcessHandle handle)
    {
      Args = args;
      Handle = handle;
    }
  }

  /// <summary>
  /// Hand-written read/write helpers for <see cref="SnapshotCallArgs{T}"/>.
  /// The generator emits one serializer per declared type, but the request
  /// envelope is a generic shape that lives here instead.
  /// </summary>
  public static class SnapshotCallArgs
  {
    /// <summary>
    /// Read order must mirror MakeWrite: inner args first, then the handle's Handle, then OwnerPid.
    /// Changing either side alone corrupts every call.
    /// </summary>
    public static CtxReadDelegate<SnapshotCallArgs<T>> MakeRead<T>(CtxReadDelegate<T> readInner)
    {
      return (ctx, reader) =>
      {
        var inner = readInner(ctx, reader);
        // The handle goes on the wire as two ints after the inner payload, with no version or
        // length prefix.
        var handle = new InterProcessHandle
        {
          Handle = reader.ReadInt(),
          OwnerPid = reader.ReadInt()
        };
        return new SnapshotCallArgs<T>(inner, handle);
      };
    }

    public static CtxWriteDelegate<SnapshotCallArgs<T>> MakeWrite<T>(CtxWriteDelegate<T> writeInner)
    {
      return (ctx, writer, value) =>
      {
        // The inner payload is written first so the reader can decode it with the inner type's own
        // delegate before reading the handle.
        writeInner(ctx, writer, value.Args);
        writer.Write(value.Handle.Handle);
        writer.Write(value.Handle.OwnerPid);
      };
    }
  }
}
