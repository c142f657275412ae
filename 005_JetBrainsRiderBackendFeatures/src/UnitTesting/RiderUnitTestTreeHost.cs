using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels.Revised;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Exploration;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Common;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Rider.Backend.Features.UnitTesting.TreeModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UnitTesting;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  /// <summary>
  /// Sends a unit-test tree (the explorer's or a session's) to the frontend's tree descriptor: each
  /// node under an id of its own, with the text, icons, status and test count that the presenter
  /// gives it. Nodes are evaluated in the background and sent again whenever the tree, its grouping
  /// or (for a session) its results change; nodes that left the tree are removed. The frontend's
  /// selection goes back to the tree's view model.
  /// </summary>
  public class RiderUnitTestTreeHost
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly RiderUnitTestNodeEvaluator myEvaluator;
    [NotNull] private readonly RiderUnitTestTreeNodeIds myIds;
    [NotNull] private readonly GroupingEvent mySyncEvent;
    private volatile bool mySyncIsQueued;
    private volatile bool myExpandAll;

    public RiderUnitTestTreeHost(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] IShellLocks locks,
      [NotNull] RdUnitTestTreeDescriptor protocolTree, [NotNull] IUnitTestTreeViewModel descriptor, [NotNull] IconHost iconHost,
      [NotNull] IMainWindowPopupWindowContext windowPopupWindowContext, [NotNull] RiderUnitTestGroupingController groupingController,
      [NotNull] IUnitTestExplorationFacade explorationFacade, int firstNodeId)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myLocks = locks;
      myIconHost = iconHost;
      ProtocolTree = protocolTree;
      Descriptor = (UnitTestDescriptorBase)descriptor;
      myIds = new RiderUnitTestTreeNodeIds(firstNodeId);

      myEvaluator = new RiderUnitTestNodeEvaluator(lifetime, locks, UT.Locks);
      myEvaluator.Evaluated.Advise(lifetime, Send);

      mySyncEvent = locks.CreateGroupingEvent(lifetime, nameof(RiderUnitTestTreeHost) + "::SyncAll", TimeSpan.FromMilliseconds(20));
      mySyncEvent.Outgoing.Advise(lifetime, SyncAll);

      // A new grouping lays the tree out again.
      groupingController.OnRefresh.Advise(lifetime, _ => QueueSyncAll());
    }

    [NotNull] public RdUnitTestTreeDescriptor ProtocolTree { get; }

    [NotNull] public UnitTestDescriptorBase Descriptor { get; }

    /// <summary>How many tests the tree holds, as of its last sending.</summary>
    [NotNull] public IProperty<int> TotalTestCount { get; } = new Property<int>(nameof(RiderUnitTestTreeHost) + "::TotalTestCount", 0);

    /// <summary>True when the frontend has the whole tree as it is.</summary>
    public bool IsReady => !mySyncIsQueued && myEvaluator.IsReady();

    public void Initialize()
    {
      Descriptor.TreeModelBase.Changed.Advise(myLifetime, _ => QueueSyncAll());
      if (Descriptor is UnitTestSessionDescriptorSuperBase sessionDescriptor)
      {
        sessionDescriptor.ResultManager.ResultsChanged.Advise(myLifetime, session =>
        {
          if (session.Id == sessionDescriptor.Session.Id) QueueSyncAll();
        });
      }

      ProtocolTree.SelectedNodes.Change.Advise(myLifetime, ids =>
      {
        var selected = (ids ?? new List<int>()).Select(myIds.TryGetNode).Where(node => node != null).ToList();
        Descriptor.SelectedNode.Value = selected.FirstOrDefault();
        Descriptor.SelectedNodes.Value = selected;
      });

      QueueSyncAll();
    }

    public void QueueSyncAll()
    {
      mySyncIsQueued = true;
      mySyncEvent.FireIncoming();
    }

    /// <summary>Builds the tree again from its elements, then sends it.</summary>
    public void QueueRefreshModel()
    {
      (Descriptor.TreeModelBase as UnitTestTree)?.Rebuild();
      QueueSyncAll();
    }

    public void ExpandAll(bool expand = true)
    {
      myExpandAll = expand;
      QueueSyncAll();
    }

    /// <summary>Asks the frontend to select the node (nothing for a node it does not have).</summary>
    public void Navigate([CanBeNull] IUnitTestTreeNode node, bool requestFocus)
    {
      var id = myIds.TryGet(node);
      if (id <= 0)
        return;
      myLocks.ExecuteOrQueue(myLifetime, nameof(RiderUnitTestTreeHost) + "::Navigate",
        () => ProtocolTree.SelectNode(new RdUnitTestNavigateArgs(id, requestFocus)));
    }

    /// <summary>The id of the element's node (one is given to it when evaluate is set), 0 for none.</summary>
    public int TryGetId(Int32<IUnitTestElement> elementId, bool evaluate)
    {
      var node = Descriptor.TreeModelBase.GetNodes(elementId).OfType<IUnitTestTreeNode>().FirstOrDefault();
      if (node == null)
        return 0;
      return evaluate ? myIds.GetOrCreate(node) : myIds.TryGet(node);
    }

    [CanBeNull]
    public T GetItemById<T>(int id) where T : class => myIds.TryGetNode(id) as T;

    private void SyncAll()
    {
      mySyncIsQueued = false;
      List<IUnitTestTreeNode> nodes;
      List<int> removed;
      using (UT.ReadLock())
      {
        nodes = Descendants(Descriptor.TreeModelBase.Root).ToList();
        foreach (var node in nodes)
          myIds.GetOrCreate(node);
        removed = myIds.RemoveDisposed();
        TotalTestCount.Value = Descriptor.TreeModelBase.Root.Children.Sum(node => node.TestsCount.Value);
      }

      myLogger.Trace($"Tree: {nodes.Count} nodes, {removed.Count} removed");
      foreach (var id in removed)
        ProtocolTree.Nodes.Remove(id);
      myEvaluator.QueueEvaluate(nodes);
    }

    private static IEnumerable<IUnitTestTreeNode> Descendants(IUnitTestTreeNode node) =>
      node.Children.SelectMany(child => new[] { child }.Concat(Descendants(child)));

    /// <summary>Sends an evaluated node (on the evaluator's thread, under the unit-test read lock).</summary>
    private void Send(IUnitTestTreeNode node)
    {
      var id = myIds.TryGet(node);
      if (id <= 0 || node.IsDisposed)
        return;

      var elementId = node.IsDataValueOfType<Int32<IUnitTestElement>>(out var element) ? element.Value : 0;
      var sessionNode = node as IUnitTestSessionTreeNode;
      var icon = RiderUnitTestTreeNodePresenter.GetIcon(node);
      var statusIcon = RiderUnitTestTreeNodePresenter.GetStatusIcon(node);
      var data = new RdUnitTestTreeNode(id, myIds.TryGet(node.Parent), elementId,
        RiderUnitTestTreeNodePresenter.GetText(node), icon == null ? null : myIconHost.Transform(icon),
        sessionNode?.Result.Value.Status.Merged.ToRd() ?? RdUnitTestStatus.None,
        RiderUnitTestTreeNodePresenter.GetStatusMessage(node), statusIcon == null ? null : myIconHost.Transform(statusIcon),
        node.TestsCount.Value, myExpandAll || node.GetDepth() <= 1);

      myLocks.ExecuteOrQueue(myLifetime, nameof(RiderUnitTestTreeHost) + "::Send", () =>
      {
        // A node may have left the tree while it waited.
        if (myIds.TryGet(node) == id)
          ProtocolTree.Nodes[id] = data;
      });
    }
  }
}
