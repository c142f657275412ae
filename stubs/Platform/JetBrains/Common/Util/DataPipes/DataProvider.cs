// Stand-in for the vendor platform's data pipe that holds a value of its own: setting the value
// passes it on to those who listen. A state without a value clears nothing: listeners hear of
// values only.
namespace JetBrains.Common.Util.DataPipes
{
  public class DataProvider<T> : DataController<T>
  {
    public ValueWithConsistencyState<T> Current => HasValue ? new ValueWithConsistencyState<T>(Value) : default;

    public void Set(ValueWithConsistencyState<T> state)
    {
      if (state.HasValue) Value = state.Value;
    }

    public override string ToString() => Current.ToString();
  }
}
