// Stand-in for the vendor platform's ChunkedMemoryStream: a stream written in memory whose content
// is then frozen into an immutable byte stream.
using System.Collections.Immutable;
using System.IO;
using JetBrains.Util.Storage;

namespace JetBrains.Util
{
  public sealed class ChunkedMemoryStream : MemoryStream
  {
    public ImmutableByteStream Freeze() => ImmutableByteStream.FromByteArray(ImmutableArray.Create(ToArray()));
  }
}
