// Stand-in for the vendor platform's data-flow collections: one addition or removal.
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public readonly struct AddRemoveEventArgs<T>
  {
    public AddRemoveEventArgs(AddRemove action, T value, bool isAcknowledging = false)
    {
      Action = action;
      Value = value;
      IsAcknowledging = isAcknowledging;
    }

    public AddRemove Action { get; }
    public T Value { get; }

    /// <summary>True when a new listener is told of an item that was there before it listened.</summary>
    public bool IsAcknowledging { get; }

    public bool IsAdding => Action == AddRemove.Add;
    public bool IsRemoving => Action == AddRemove.Remove;
  }
}
