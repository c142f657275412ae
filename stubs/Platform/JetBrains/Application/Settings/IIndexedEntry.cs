// Stand-in for the vendor platform's IIndexedEntry: the type of an indexed settings entry of a key
// class, and the values it holds for each index.
namespace JetBrains.Application.Settings
{
  public interface IIndexedEntry<TIndex, TValue>
  {
    bool TryGet(TIndex index, out TValue value);
  }
}
