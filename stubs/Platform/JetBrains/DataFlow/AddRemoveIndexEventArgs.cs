// Stand-in for the vendor platform's data-flow lists: one addition or removal, with the item's index.
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public readonly struct AddRemoveIndexEventArgs<T>
  {
    public AddRemoveIndexEventArgs(AddRemove action, T value, int index)
    {
      Action = action;
      Value = value;
      Index = index;
    }

    public AddRemove Action { get; }
    public T Value { get; }
    public int Index { get; }
    public bool IsAdding => Action == AddRemove.Add;
    public bool IsRemoving => Action == AddRemove.Remove;
  }
}
