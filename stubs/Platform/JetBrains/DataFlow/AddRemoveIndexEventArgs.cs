// Stand-in for the vendor platform's AddRemoveIndexEventArgs: an item added to or removed from a
// list, at its index.
using System;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public class AddRemoveIndexEventArgs<T>
  {
    public AddRemoveIndexEventArgs(object collection, AddRemove action, T value, int index, object cookie)
    {
      Collection = collection;
      Action = action;
      Value = value;
      Index = index;
      Cookie = cookie;
    }

    public AddRemoveIndexEventArgs(AddRemove action, T value, int index) : this(null, action, value, index, null) { }

    public object Collection { get; }
    public AddRemove Action { get; }
    public T Value { get; private set; }
    public int Index { get; private set; }
    public object Cookie { get; }
    public bool IsAcknowledging { get; private set; }
    public bool IsAdding => Action == AddRemove.Add;
    public bool IsRemoving => Action == AddRemove.Remove;

    /// <summary>Arguments that tell a new listener of the items already there; the setter moves them from item to item.</summary>
    public static AddRemoveIndexEventArgs<T> CreateAcknowledgementArgs(object collection, AddRemove action, object cookie, out Action<T, int> valueAndIndexSetter)
    {
      var args = new AddRemoveIndexEventArgs<T>(collection, action, default, -1, cookie) { IsAcknowledging = true };
      valueAndIndexSetter = (value, index) =>
      {
        args.Value = value;
        args.Index = index;
      };
      return args;
    }
  }
}
