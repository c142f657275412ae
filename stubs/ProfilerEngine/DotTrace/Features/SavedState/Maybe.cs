// Stand-in for the profiling engine's Maybe of a snapshot's saved view state: a value that may be
// missing.
namespace JetBrains.DotTrace.Features.SavedState
{
  public readonly struct Maybe<T>
  {
    public static readonly Maybe<T> Nothing = default;

    public Maybe(T value)
    {
      Value = value;
      HasValue = true;
    }

    public bool HasValue { get; }
    public T Value { get; }

    public static implicit operator Maybe<T>(T value) => new Maybe<T>(value);
  }
}
