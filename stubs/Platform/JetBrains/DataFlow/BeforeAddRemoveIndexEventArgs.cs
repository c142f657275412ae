// Stand-in for the vendor platform's BeforeAddRemoveIndexEventArgs: an item about to be added to or
// removed from a list, at its index; a listener may cancel the change.
using System;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public class BeforeAddRemoveIndexEventArgs<T>
  {
    public BeforeAddRemoveIndexEventArgs(object collection, AddRemove action, T value, int index, object cookie)
    {
      Collection = collection;
      Action = action;
      Value = value;
      Index = index;
      Cookie = cookie;
    }

    public object Collection { get; }
    public AddRemove Action { get; }
    public T Value { get; private set; }
    public int Index { get; private set; }
    public object Cookie { get; }
    public bool Cancel { get; set; }

    /// <summary>Arguments that ask a new listener about the items already there; the setter moves them from item to item.</summary>
    public static BeforeAddRemoveIndexEventArgs<T> CreateAcknowledgementArgs(object collection, AddRemove action, object cookie, out Action<T, int> valueAndIndexSetter)
    {
      var args = new BeforeAddRemoveIndexEventArgs<T>(collection, action, default, -1, cookie);
      valueAndIndexSetter = (value, index) =>
      {
        args.Value = value;
        args.Index = index;
      };
      return args;
    }
  }
}
