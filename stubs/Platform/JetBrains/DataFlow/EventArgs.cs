// Stand-in for the vendor platform's EventArgs<T>: the arguments of an event that carry one value.
namespace JetBrains.DataFlow
{
  public class EventArgs<T> : System.EventArgs
  {
    public EventArgs(T value) { Value = value; }

    public T Value { get; }
  }
}
