/*
 * Mirrors the in-memory assembly explorer tree model held by Descriptor into the protocol tree,
 * keyed by integer ids. The constructor wires protocol requests to local work: navigate requests
 * sync and then select, Expand syncs one node's children, and Present builds each item's
 * descriptor. Sync walks the model from its roots. It drops protocol nodes that no longer match,
 * swaps in rebuilt nodes with an equal DataValue, and adds new ones. Every step runs through
 * InvokeOperation, so it holds the solution read lock and a batch cookie. Descriptor must be set
 * before any of this, or it throws.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.IDE.TreeBrowser;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Usages;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.RdBackend.Common.Features.Util.Tree;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationProviders;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  [SolutionComponent]
  public partial class AssemblyExplorerHost : RiderAbstractBatchTreeHost<AssemblyExplorerModel, int, TreeModelNode, RdAssemblyExplorerDescriptorBase>
  {
    private static readonly object ourEmptyChildrenMarker = new object();
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    private readonly IconHost myIconHost;
    private readonly RiderAssemblyExplorerManager myAssemblyExplorerManager;
    /// <summary>
    /// Null until assigned; the Descriptor property throws with the given message while it is null.
    /// </summary>
    [CanBeNull] private AssemblyExplorerDescriptor myDescriptor;
    private readonly ITextAttributesKeyProvider myTextAttributesKeyProvider;

    [NotNull]
    public AssemblyExplorerDescriptor Descriptor => myDescriptor.NotNull("AssemblyExplorer was not initialized");

    public AssemblyExplorerHost(Lifetime lifetime, ILogger logger, ISolution solution, IconHost iconHost, RiderAssemblyExplorerManager assemblyExplorerManager,
      [NotNull] ITextAttributesKeyProvider textAttributesKeyProvider)
      : base(logger, solution.GetProtocolSolution().GetAssemblyExplorerModel(), 0)
    {
      myLifetime = lifetime;
      myLogger = logger;
      mySolution = solution;
      myIconHost = iconHost;
      myTextAttributesKeyProvider = textAttributesKeyProvider;

      myAssemblyExplorerManager = assemblyExplorerManager;

      // Sync runs first so pair.First already has a protocol id when GetIdByItem looks it up.
      myAssemblyExplorerManager.Navigate.Advise(lifetime, pair =>
      {
        Sync();
        var request = new RdSelectRequest(GetIdByItem(pair.First), pair.Second);
        ProtocolTree.Select(request);
      });
      // Does no work itself, but InvokeOperation still calls EnsureInitialized under the lock and
      // cookies.
      ProtocolTree.Show.Set(_ => InvokeOperation(() => Unit.Instance));
      ProtocolTree.Expand.Set((id) =>
      {
        Expand(id);
        return Unit.Instance;
      });
      Present<TreeModelNode>(Present);
    }

    /// <summary>
    /// Syncs the whole tree before reporting Ready true; UpdateReady is what sets it back to false.
    /// </summary>
    private void UpdateRequestedHandler(object sender, EventArgs eventArgs)
    {
      Sync();
      myLogger.Trace("Ready: true");
      ProtocolTree.Ready.Set(true);
    }

    /// <summary>
    /// Both subscribe and unsubscribe go through Descriptor, so they throw if it was never set.
    /// </summary>
    private void SubscribeUpdateRequested()
    {
      Descriptor.UpdateRequested += UpdateRequestedHandler;
    }

    private void UnsubscribeUpdateRequested()
    {
      Descriptor.UpdateRequested -= UpdateRequestedHandler;
    }

    private void Sync()
    {
      InvokeOperation<object>(() =>
      {
        SyncRecursive(Descriptor.Model.Roots, (TreeModelNode) null);
        return null;
      });
    }

    /// <summary>
    /// Reconciles one level: parent null means the root level, else the protocol children of
    /// parent. Nodes come from the model side.
    /// </summary>
    private void SyncRecursive([NotNull] IBindableView<TreeModelNode> nodes, [CanBeNull] TreeModelNode parent)
    {
      var children = parent == null ? GetRootItems() : GetChildrenItems(parent);
      // A protocol child is dropped only when no model node matches it, either by reference or by
      // an equal DataValue.
      foreach (var child in children.Where(existingNode => !nodes.Contains(existingNode) && !nodes.Any(x => Equals(x.DataValue, existingNode.DataValue))))
      {
        RemoveItem(child);
      }

      foreach (var node in nodes)
      {
        // A successful Remove means a match by reference. Whatever is left in children afterwards
        // has no model counterpart.
        if (!children.Remove(node))
        {
          var found = children.SingleItem(x => Equals(x.DataValue, node.DataValue));
          if (found != null)
          {
            children.Remove(found);
            // A model node rebuilt around an equal DataValue replaces the old one in place,
            // keeping its id, rather than being removed and re-added.
            if (found != node)
              ChangeItem(found, node);
          }
          else if (parent == null)
            AddRootItem(node);
          else
            AddItem(node, parent);
        }

        // Only descends where children are already cached, so syncing never forces unloaded levels
        // to be built.
        if (Descriptor.AssemblyExplorerTreeModel.HasAnyCachedChildren(node))
        {
          SyncRecursive(node.Children, node);
        }
      }

      
      // An empty level gets a marker child. On the next sync it matches no model node and is
      // removed.
      if (nodes.IsEmpty())
      {
        var node = new FakeTreeModelNode(ourEmptyChildrenMarker);
        if (parent == null)
          AddRootItem(node);
        else
          AddItem(node, parent);
      }
    }

    /// <summary>
    /// Documents are committed before the tree is read. An id that no longer maps to an item is
    /// ignored.
    /// </summary>
    private void Expand(int id)
    {
      using (mySolution.Locks.UsingReadLock())
        mySolution.GetPsiServices().Files.CommitAllDocumentsAsync(() =>
          InvokeOperation(() =>
          {
            var childNode = GetItemsById(id).SingleOrDefault();
            if (childNode != null)
              SyncRecursive(childNode.Children, childNode);
          }), () => Expand(id)); // after the current write action, try to expand again
    }

    /// <summary>
    /// Each new key is the previous key plus one, e.g. 5 gives 6.
    /// </summary>
    protected override int GenerateNextKey(int id)
    {
      return id + 1;
    }

    public override void PerformUpdateFrom(RiderTreeNode<int, TreeModelNode, RdAssemblyExplorerDescriptorBase> node)
    {
      ProtocolTree.UpdateView(node?.Id);
    }

    protected override void AddOrUpdateNodeInternal(RiderTreeNode<int, TreeModelNode, RdAssemblyExplorerDescriptorBase> node)
    {
      // Roots carry a null parent id.
      var item = new RdAssemblyExplorerItem(node.Parent?.Id, node.ProtocolItem);
      ProtocolTree.Items[node.Id] = item;
    }

    protected override void RemoveNodeInternal(RiderTreeNode<int, TreeModelNode, RdAssemblyExplorerDescriptorBase> node)
    {
      ProtocolTree.Items.Remove(node.Id);
    }

    /// <summary>
    /// Fills a throwaway presentable item through the descriptor's presenter, then converts its
    /// rich text and first icon to protocol form.
    /// </summary>
    private RdAssemblyExplorerDescriptorBase Present(TreeModelNode node)
    {
      return InvokeOperation<RdAssemblyExplorerDescriptorBase>(() =>
      {
        if (node.DataValue == ourEmptyChildrenMarker)
          return new RdAssemblyExplorerEmptyDescriptor();

        var presentableItem = new FakePresentableItem {RichText = new RichText()};
        Descriptor.Presenter.UpdateItem(node.DataValue, node, presentableItem, new PresentationState {Expanded = true});
        var text = presentableItem.RichText.TODO().ToRichAttributedTextModel(myTextAttributesKeyProvider);
        var iconModel = presentableItem.Images.Any() ? myIconHost.Transform(presentableItem.Images[0].Icon) : null;
        var path = (node.DataValue as IFileSystemPathNode)?.Path?.FullPath;
        // The index among the parent's children, or -1 for a root, e.g. 2 for the third child.
        var position = node.Parent?.Children.IndexOf(node) ?? -1;
        // Metadata items and namespaces count directly; anything else counts when navigation finds
        // at least one point. Exceptions from that lookup are passed to the logger's Catch.
        var hasAssemblyFile = (node.DataValue is MetadataTree.MetadataItemNode) || ((node.DataValue as DeclaredElementNode)?.Envoy?.GetValidDeclaredElement() is INamespace) || myLogger.Catch(() => NavigationManager.GetInstance(mySolution).GetNavigationPoints<INavigationProvider<TreeModelNode>, TreeModelNode>(node).Any());
        return new RdAssemblyExplorerItemDescriptor(text, iconModel, path, position, hasAssemblyFile,
          node.DataValue is IAssemblyReferenceNode, node.DataValue is IAssemblyFileNode, node.HasChildren);
      });
    }

    public void InvokeOperation(Action action)
    {
      InvokeOperation<object>(() =>
      {
        action();
        return null;
      });
    }

    /// <summary>
    /// Every tree operation runs under the read lock, a universal compilation context and a batch
    /// cookie, after EnsureInitialized. Errors are logged, then rethrown.
    /// </summary>
    public T InvokeOperation<T>(Func<T> action)
    {
      using (mySolution.Locks.UsingReadLock())
      using (CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance))
      using (CreateBatchCookie())
      {
        try
        {
          EnsureInitialized();
          return action();
        }
        catch (Exception e)
        {
          myLogger.Error(e);
          throw;
        }
      }
    }

    /// <summary>
    /// ExecuteOrQueue either runs now or defers the change, so Ready false is set under the
    /// solution's locking rules.
    /// </summary>
    private void UpdateReady()
    {
      mySolution.Locks.ExecuteOrQueue("Set Ready: false", () =>
      {
        myLogger.Trace("Ready: false");
        ProtocolTree.Ready.Set(false);
      });
    }
  }
}
