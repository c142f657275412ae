// Stand-in for the vendor platform's memory-mapped storage: reads the content of a streaming
// section one value after another.
namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public interface IStreamContentReader
  {
    T ReadUnaligned<T>() where T : unmanaged;

    /// <summary>A UTF-16 string that ends at its null char or after maxBytes bytes; the null is read too.</summary>
    string ReadUnicodeStringUntilNullOrEnd(int maxBytes);

    /// <summary>A one-byte-per-char string that ends at its null char or after maxBytes bytes; the null is read too.</summary>
    string ReadAnsiStringUntilNullOrEnd(int maxBytes);
  }
}
