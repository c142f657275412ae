// Stand-in for the vendor platform's memory-mapped storage: walks the records of a streaming
// section as its writer adds them.
namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public interface IStreamingSectionEnumerator<out T>
  {
    /// <summary>Moves to the next record; false while the section holds no more.</summary>
    bool MoveNext();
    T Current { get; }
  }
}
