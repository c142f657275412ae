// Stand-in for the profiling engine's IIndexedValueEntry: the saved values of a snapshot's view
// state, one for each index.
namespace JetBrains.DotTrace.Features.SavedState
{
  public interface IIndexedValueEntry<TIndex, T>
  {
    Maybe<T> Read(TIndex index);
    void Write(TIndex index, T value);
    void ResetValue(TIndex index);
  }
}
