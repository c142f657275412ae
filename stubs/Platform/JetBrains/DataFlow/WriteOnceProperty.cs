// Stand-in for the vendor platform's WriteOnceProperty: a property whose value is set once.
namespace JetBrains.DataFlow
{
  public class WriteOnceProperty<T>
  {
    private readonly object myLock = new object();
    private bool myHasValue;

    public T Value { get; private set; }

    /// <summary>Sets the value unless one is set already; whether it did.</summary>
    public bool SetIfEmpty(T value)
    {
      lock (myLock)
      {
        if (myHasValue) return false;
        Value = value;
        myHasValue = true;
        return true;
      }
    }
  }
}
