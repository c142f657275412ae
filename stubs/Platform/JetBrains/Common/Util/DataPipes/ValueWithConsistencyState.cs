// Stand-in for the vendor platform's ValueWithConsistencyState: what a data pipe holds at a time:
// a value, or none yet.
namespace JetBrains.Common.Util.DataPipes
{
  public readonly struct ValueWithConsistencyState<T>
  {
    public ValueWithConsistencyState(T value)
    {
      Value = value;
      HasValue = true;
    }

    public static ValueWithConsistencyState<T> None => default;

    public bool HasValue { get; }
    public T Value { get; }

    public override string ToString() => HasValue ? $"{Value}" : "<no value>";
  }
}
