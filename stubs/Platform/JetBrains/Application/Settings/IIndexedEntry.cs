// Stand-in for the vendor platform's IIndexedEntry: the type of an indexed settings entry's field,
// a map from keys to values kept by the settings store.
namespace JetBrains.Application.Settings
{
  public interface IIndexedEntry<TKey, TValue>
  {
  }
}
