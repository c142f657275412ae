// Stand-in for the vendor platform's memory-mapped storage: the size that comes before an event's
// body of variable length.
namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public static class StreamContentReaderEx
  {
    /// <summary>The body's size in bytes, written as a 32-bit value before it.</summary>
    public static int ReadSize(this IStreamContentReader reader) => reader.ReadUnaligned<int>();
  }
}
