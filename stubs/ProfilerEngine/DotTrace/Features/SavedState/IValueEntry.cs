// Stand-in for the profiling engine's IValueEntry: one saved value of a snapshot's view state.
namespace JetBrains.DotTrace.Features.SavedState
{
  public interface IValueEntry<T>
  {
    Maybe<T> Read();
    void Write(T value);
    void ResetValue();
  }
}
