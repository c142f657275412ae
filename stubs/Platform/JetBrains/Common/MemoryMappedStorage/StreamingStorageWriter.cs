// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): writes a streaming file in the form that
// MemoryMappedStorageFactory reads, a chunk at a time, each chunk whole records of one section.
using System;
using System.IO;

namespace JetBrains.Common.MemoryMappedStorage
{
  public sealed class StreamingStorageWriter : IDisposable
  {
    private readonly Stream myStream;

    public StreamingStorageWriter(Stream stream)
    {
      myStream = stream;
      if (myStream.Length == 0) Write(BitConverter.GetBytes(MemoryMappedStorageFactory.Magic));
    }

    /// <summary>The sections exist from now on, even before they have data; a reader sees them all or none.</summary>
    public void AddSections(params int[] types)
    {
      var chunks = new byte[8 * types.Length];
      for (var i = 0; i < types.Length; i++) BitConverter.TryWriteBytes(chunks.AsSpan(8 * i, 4), types[i]);
      Write(chunks);
    }

    public void Append(int type, ReadOnlySpan<byte> records)
    {
      var chunk = new byte[8 + records.Length];
      BitConverter.TryWriteBytes(chunk.AsSpan(0, 4), type);
      BitConverter.TryWriteBytes(chunk.AsSpan(4, 4), records.Length);
      records.CopyTo(chunk.AsSpan(8));
      Write(chunk);
    }

    private void Write(byte[] bytes)
    {
      lock (myStream)
      {
        myStream.Seek(0, SeekOrigin.End);
        myStream.Write(bytes, 0, bytes.Length);
        myStream.Flush();
      }
    }

    public void Dispose()
    {
      lock (myStream) myStream.Dispose();
    }
  }
}
