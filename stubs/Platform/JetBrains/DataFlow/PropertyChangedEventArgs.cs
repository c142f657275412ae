// Stand-in for the vendor platform's PropertyChangedEventArgs: a change of a data-flow property.
namespace JetBrains.DataFlow
{
  public sealed class PropertyChangedEventArgs<T>
  {
    public PropertyChangedEventArgs(bool hasOld, T old, bool hasNew, T @new)
    {
      HasOld = hasOld;
      Old = old;
      HasNew = hasNew;
      New = @new;
    }

    public bool HasOld { get; }
    public T Old { get; }
    public bool HasNew { get; }
    public T New { get; }
  }
}
