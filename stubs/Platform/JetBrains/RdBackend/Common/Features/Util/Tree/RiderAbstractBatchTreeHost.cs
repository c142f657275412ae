// Stand-in for the vendor platform's RiderAbstractBatchTreeHost: keeps the items of a tree that the
// backend shows in the IDE, each under a key of its own, and hands each item added, changed or
// removed to the host's protocol model; the items' protocol form comes from the presenter. Changes
// within a batch are followed by one update of the IDE's view.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Util.Tree
{
  public abstract class RiderAbstractBatchTreeHost<TModel, TKey, TValue, TProtocolItem> where TValue : class
  {
    private readonly object myLock = new object();
    private readonly List<RiderTreeNode<TKey, TValue, TProtocolItem>> myRoots = new List<RiderTreeNode<TKey, TValue, TProtocolItem>>();
    private readonly Dictionary<TKey, RiderTreeNode<TKey, TValue, TProtocolItem>> myById = new Dictionary<TKey, RiderTreeNode<TKey, TValue, TProtocolItem>>();
    private readonly Dictionary<TValue, RiderTreeNode<TKey, TValue, TProtocolItem>> myByValue = new Dictionary<TValue, RiderTreeNode<TKey, TValue, TProtocolItem>>(ReferenceEqualityComparer.Instance);
    private Func<TValue, TProtocolItem> myPresenter = _ => default;
    private TKey myLastKey;
    private int myBatchDepth;
    private bool myChanged;

    protected RiderAbstractBatchTreeHost(ILogger logger, TModel protocolTree, TKey initialKey)
    {
      ProtocolTree = protocolTree;
      myLastKey = initialKey;
    }

    public TModel ProtocolTree { get; }

    protected abstract TKey GenerateNextKey(TKey id);
    public abstract void PerformUpdateFrom(RiderTreeNode<TKey, TValue, TProtocolItem> node);
    protected abstract void AddOrUpdateNodeInternal(RiderTreeNode<TKey, TValue, TProtocolItem> node);
    protected abstract void RemoveNodeInternal(RiderTreeNode<TKey, TValue, TProtocolItem> node);

    protected void Present<T>(Func<T, TProtocolItem> presenter) where T : TValue => myPresenter = value => presenter((T)value);

    protected void Present(Func<TValue, TProtocolItem> presenter) => myPresenter = presenter;

    public TKey GetIdByItem(TValue item)
    {
      lock (myLock) return myByValue.TryGetValue(item, out var node) ? node.Id : default;
    }

    public IEnumerable<TValue> GetItemsById(TKey id)
    {
      lock (myLock) return myById.TryGetValue(id, out var node) ? new[] { node.Value } : new TValue[0];
    }

    public List<TValue> GetRootItems()
    {
      lock (myLock) return myRoots.Select(node => node.Value).ToList();
    }

    public List<TValue> GetChildrenItems(TValue parent)
    {
      lock (myLock) return myByValue.TryGetValue(parent, out var node) ? node.Children.Select(child => child.Value).ToList() : new List<TValue>();
    }

    public void AddRootItem(TValue item) => Add(item, null);

    public void AddItem(TValue item, TValue parent)
    {
      RiderTreeNode<TKey, TValue, TProtocolItem> parentNode;
      lock (myLock) myByValue.TryGetValue(parent, out parentNode);
      if (parentNode != null) Add(item, parentNode);
    }

    private void Add(TValue item, RiderTreeNode<TKey, TValue, TProtocolItem> parent)
    {
      RiderTreeNode<TKey, TValue, TProtocolItem> node;
      lock (myLock)
      {
        myLastKey = GenerateNextKey(myLastKey);
        node = new RiderTreeNode<TKey, TValue, TProtocolItem>(myLastKey, parent, item);
        (parent?.Children ?? myRoots).Add(node);
        myById[node.Id] = node;
        myByValue[item] = node;
        myChanged = true;
      }
      node.ProtocolItem = myPresenter(item);
      AddOrUpdateNodeInternal(node);
    }

    /// <summary>Shows the new value in the old one's item, under the same key.</summary>
    public void ChangeItem(TValue oldItem, TValue newItem)
    {
      RiderTreeNode<TKey, TValue, TProtocolItem> node;
      lock (myLock)
      {
        if (!myByValue.Remove(oldItem, out node)) return;
        node.Value = newItem;
        myByValue[newItem] = node;
        myChanged = true;
      }
      node.ProtocolItem = myPresenter(newItem);
      AddOrUpdateNodeInternal(node);
    }

    /// <summary>Removes the item with the items below it.</summary>
    public void RemoveItem(TValue item)
    {
      RiderTreeNode<TKey, TValue, TProtocolItem> node;
      lock (myLock)
      {
        if (!myByValue.TryGetValue(item, out node)) return;
        (node.Parent?.Children ?? myRoots).Remove(node);
        myChanged = true;
      }
      Remove(node);
    }

    private void Remove(RiderTreeNode<TKey, TValue, TProtocolItem> node)
    {
      foreach (var child in node.Children.ToList()) Remove(child);
      lock (myLock)
      {
        myById.Remove(node.Id);
        myByValue.Remove(node.Value);
      }
      RemoveNodeInternal(node);
    }

    /// <summary>Until the cookie is disposed, changes are gathered; then the IDE's view is updated once.</summary>
    protected IDisposable CreateBatchCookie()
    {
      lock (myLock) myBatchDepth++;
      return Disposable.CreateAction(() =>
      {
        bool update;
        lock (myLock)
        {
          update = --myBatchDepth == 0 && myChanged;
          if (update) myChanged = false;
        }
        if (update) PerformUpdateFrom(null);
      });
    }
  }
}
