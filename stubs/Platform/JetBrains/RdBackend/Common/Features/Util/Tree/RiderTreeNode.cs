// Stand-in for the vendor platform's RiderTreeNode: an item of a tree that the backend keeps for the
// IDE: its id, its parent, the value it shows and the protocol's item made of it.
using System.Collections.Generic;

namespace JetBrains.RdBackend.Common.Features.Util.Tree
{
  public class RiderTreeNode<TKey, TValue, TProtocolItem> where TValue : class
  {
    internal RiderTreeNode(TKey id, RiderTreeNode<TKey, TValue, TProtocolItem> parent, TValue value)
    {
      Id = id;
      Parent = parent;
      Value = value;
    }

    public TKey Id { get; }
    public RiderTreeNode<TKey, TValue, TProtocolItem> Parent { get; }
    public TProtocolItem ProtocolItem { get; internal set; }
    internal TValue Value { get; set; }
    internal List<RiderTreeNode<TKey, TValue, TProtocolItem>> Children { get; } = new List<RiderTreeNode<TKey, TValue, TProtocolItem>>();

    public T GetValue<T>() where T : class => Value as T;
  }
}
