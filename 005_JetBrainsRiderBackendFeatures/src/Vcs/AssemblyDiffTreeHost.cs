/*
 * Mirrors an assembly diff tree, built from TreeModelNode objects, into one entry of a protocol
 * AssemblyDiffModel, the entry chosen by the tree key passed to the constructor. The constructor
 * wires that entry's Expand and Navigate calls to handlers here and presents nodes through
 * CreateProtocolItem. Each node becomes an RdAssemblyDiffItem in the entry's Items map, keyed by
 * an int id and carrying its parent id and diff state. SyncTreeRecursive reconciles the host's
 * items with the model's current nodes and is reached from full update requests and from expanding
 * a node. AddItemsByPath adds a pair of assembly locations as a persistent node under the model
 * root, and model work runs through InvokeOperation under the solution read lock and a batch
 * cookie.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls;
using JetBrains.Application.UI.Controls.BulbMenu.Anchoring;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.PopupWindow;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.Progress;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE;
using JetBrains.IDE.TreeBrowser;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.RdBackend.Common.Features.Util.Tree;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes.MetadataTree;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes.PersistentNodes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.SearchProviders;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationProviders;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Rider.Backend.Features.Usages;
using JetBrains.Rider.Backend.Platform;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Vcs
{
  public partial class AssemblyDiffTreeHost : RiderAbstractBatchTreeHost<AssemblyDiffModel, int, TreeModelNode, RdAssemblyExplorerDescriptorBase>
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    /// <summary>
    /// Index into ProtocolTree.Trees; every handler registration and every item write or removal in
    /// this host goes through this one entry.
    /// </summary>
    private readonly int myTreeKey;
    private readonly IShellLocks myShellLocks;
    private readonly IPsiFiles myPsiFiles;
    private readonly IPsiModules myPsiModules;
    private readonly IPsiCachesState myPsiCachesState;
    private readonly ExplorerModelManager myExplorerModelManager;
    private readonly ChangeManager myChangeManager;
    private readonly UITaskExecutor myUITaskExecutor;
    private readonly ISettingsStore mySettingsStore;
    private readonly IActionManager myActionManager;
    private readonly IAssemblyExplorerComparerProvider myAssemblyExplorerComparerProvider;
    private readonly PersistentModelManager myPersistentModelManager;
    private readonly SolutionFeaturePartsContainer myParts;
    private readonly ElementSearchCache myElementSearchCache;
    private readonly IconHost myIconHost;
    private readonly RequirementsManager myRequirementsManager;
    private readonly AssemblyDiffTreeNavigator myTreeNavigator;
    private readonly ITextAttributesKeyProvider myTextAttributesKeyProvider;

    /// <summary>
    /// Left null until assigned; all reads go through Descriptor below.
    /// </summary>
    [CanBeNull] 
    private AssemblyExplorerDescriptor myDescriptor;

    /// <summary>
    /// Fails with the given message when used while myDescriptor is still null, instead of a bare
    /// null dereference later on.
    /// </summary>
    [NotNull]
    private AssemblyExplorerDescriptor Descriptor => myDescriptor.NotNull("AssemblyDescriptor was not initialized");

    public AssemblyDiffTreeHost(
      Lifetime lifetime, ILogger logger, [NotNull] AssemblyDiffModel protocolTree, int treeKey, ISolution solution, IShellLocks shellLocks,
      IPsiFiles psiFiles, IPsiModules psiModules, IPsiCachesState psiCachesState, ExplorerModelManager explorerModelManager,
      ChangeManager changeManager, UITaskExecutor uiTaskExecutor, ISettingsStore settingsStore, IActionManager actionManager,
      IAssemblyExplorerComparerProvider assemblyExplorerComparerProvider, PersistentModelManager persistentModelManager,
      SolutionFeaturePartsContainer parts, ElementSearchCache elementSearchCache, IconHost iconHost, RequirementsManager requirementsManager,
      ITextAttributesKeyProvider textAttributesKeyProvider) : base(logger, protocolTree, 0)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myTreeKey = treeKey;
      mySolution = solution;
      myShellLocks = shellLocks;
      myPsiFiles = psiFiles;
      myPsiModules = psiModules;
      myPsiCachesState = psiCachesState;

      myExplorerModelManager = explorerModelManager;
      myChangeManager = changeManager;
      myUITaskExecutor = uiTaskExecutor;
      mySettingsStore = settingsStore;
      myActionManager = actionManager;
      myAssemblyExplorerComparerProvider = assemblyExplorerComparerProvider;
      myPersistentModelManager = persistentModelManager;
      myParts = parts;
      myElementSearchCache = elementSearchCache;
      myIconHost = iconHost;
      myRequirementsManager = requirementsManager;

      // Used only by NavigateHandler to turn a tree item into a navigation view.
      myTreeNavigator = new AssemblyDiffTreeNavigator(myParts);
      myTextAttributesKeyProvider = textAttributesKeyProvider;

      // Runs before the protocol handlers are registered and before Present, because the Expand,
      // Navigate and presentation paths all read Descriptor.
      InitializeDescriptor();
      // The expand task is reported successful at once; the children arrive later, when the
      // asynchronous commit in Expand finishes and the sync adds their items.
      ProtocolTree.Trees[myTreeKey].Expand.Set((_,id) =>
      {
        Expand(id);
        return RdTask<Unit>.Successful(Unit.Instance);
      });

      ProtocolTree.Trees[myTreeKey].Navigate.Set(NavigateHandler);

      Present(CreateProtocolItem);
    }

    /// <summary>
    /// Identity-only sentinel: a FakeTreeModelNode carrying it stands for an empty child list, and
    /// CreateProtocolItem recognises it by reference and sends an
    /// RdAssemblyExplorerEmptyDescriptor.
    /// </summary>
    [NotNull]
    private static readonly object ourEmptyChildrenMarker = new object();

    #region IRiderAssemblyExplorerHost
    private void UpdateModelHandler(object sender, UpdateEventArgs e)
    {
      Descriptor.Model.Update();
    }

    private void UpdateRequestedHandler(object sender, EventArgs eventArgs)
    {
      // Reconciles from the model roots down; passing a null parent makes the sync work on root
      // items, and InvokeOperation groups the adds and removals in one batch.
      InvokeOperation<object>(() =>
      {
        SyncTreeRecursive(Descriptor.Model.Roots, null);
        return null;
      });
      myLogger.Trace("Ready: true");
    }

    public void AddItemsByPath(AssemblyDiffLocations locations)
    {
      // A null argument returns without touching the model; otherwise the node is added under the
      // explorer root, the tree is updated at once, and a full update is requested.
      if (locations == null)
        return;

      CreatePersistentNode(locations, Descriptor.AssemblyExplorerModel.Root);
      Descriptor.ImmediateTreeUpdate();
      Descriptor.RequestFullUpdate();
    }

    private void CreatePersistentNode(
      [NotNull] AssemblyDiffLocations locations, [NotNull] IExtendablePersistentNode parent)
    {
      // TryParse yields null for an unparsable location; each null case is reported as
      // ArgumentNullException, and parent is checked only after both paths.
      var oldPath = FileSystemPath.TryParse(locations.OldLocation);
      var currentPath = FileSystemPath.TryParse(locations.CurrentLocation);
      if (oldPath == null)
        throw new ArgumentNullException("oldPath");
      if (currentPath == null)
        throw new ArgumentNullException("currentPath");
      if (parent == null)
        throw new ArgumentNullException("parent");

      // The node is built by a factory that receives its lifetime from AddChild, and keeps both
      // assembly locations plus the parent's model and the parent itself.
      parent.AddChild(lifetime => new PersistentAssemblyDiffNodeObsolete(lifetime, oldPath.ToAssemblyLocation(),
        currentPath.ToAssemblyLocation(), parent.Model, parent));
    }

    #endregion

    private void Expand(int id)
    {
      // The read lock covers only scheduling the commit; the sync takes its own read lock inside
      // InvokeOperation when the commit callback runs.
      using (mySolution.Locks.UsingReadLock())
      {
        // The second callback re-enters Expand with the same id, so the expansion is attempted
        // again instead of being dropped.
        mySolution.GetPsiServices().Files.CommitAllDocumentsAsync(() => InvokeOperation<object>(() =>
        {
          // An id with no item is ignored; more than one item would make SingleOrDefault throw,
          // which InvokeOperation logs and rethrows.
          var node = GetItemsById(id).SingleOrDefault();
          if (node != null)
            SyncTreeRecursive(node.Children, node);

          return null;
        }), () => Expand(id));
      }
    }

    private RdTask<Unit> NavigateHandler(Lifetime lifetime, RdDiffNavigateRequest request)
    {
      // Returned to the client before the work runs and completed inside the callbacks, including
      // the fallback one, so the request is answered even when navigation is skipped.
      var task = new RdTask<Unit>();
      myRequirementsManager.ExecuteActionAsync(CommitAllDocumentsRequirement.GetInstance(mySolution), () => InvokeOperation<object>(() =>
      {
        if (ProtocolTree.Trees[myTreeKey].DecompiledClasses.ContainsKey(request.Id))
        {
          var typeDescriptor = ProtocolTree.Trees[myTreeKey].DecompiledClasses[request.Id];
          ProtocolTree.Trees[myTreeKey].UpdateNavigationView(typeDescriptor);
          task.Set(Unit.Instance);
          return null;
        }


        // An unknown or ambiguous id completes the task without navigating.
        var items = GetItemsById(request.Id).ToList();
        if (items.Count != 1)
        {
          task.Set(Unit.Instance);
          return null;
        }
        var item = items[0];
        // A null result leaves the cache unchanged, so the next request for this id tries the
        // navigator again.
        var navigationView = myTreeNavigator.Navigate(item);
        if (navigationView != null)
        {
          ProtocolTree.Trees[myTreeKey].DecompiledClasses[request.Id] = navigationView;
        }
        task.Set(Unit.Instance);
        return null;
      }), () => task.Set(Unit.Instance));
      return task;
    }

    /// <summary>
    /// Makes the host's items under parent match nodes: drop items with no counterpart, add or swap
    /// items for each node, recurse into cached children, and mark an empty level.
    /// </summary>
    private void SyncTreeRecursive([NotNull] IBindableView<TreeModelNode> nodes, [CanBeNull] TreeModelNode parent)
    {
      var items = parent != null ? GetChildrenItems(parent) : GetRootItems();
      // An existing item survives if it is one of the new nodes by reference or has an equal
      // DataValue; every other item is removed.
      foreach (var node in items.Where(existingNode => 
        !nodes.Contains(existingNode) && !nodes.Any(x => Equals(x.DataValue, existingNode.DataValue))))
        RemoveItem(node);
      
      foreach (var node in nodes)
      {
        if (!items.Remove(node))
        {
          // No reference match: an item with an equal DataValue but a different TreeModelNode
          // instance is swapped through ChangeItem instead of a new item being added.
          var existingNode = items.SingleItem(x => Equals(x.DataValue, node.DataValue));
          if (existingNode != null)
          {
            items.Remove(existingNode);
            if (!ReferenceEquals(existingNode, node))
            {
              ChangeItem(existingNode, node);
            }
          }
          else
          {
            if (parent == null)
              AddRootItem(node);
            else
              AddItem(node, parent);
          }
        }
        
        // Recurses only into nodes whose children are already cached, so uncached subtrees are
        // left for a later Expand call.
        if(Descriptor.AssemblyExplorerTreeModel.HasAnyCachedChildren(node))
          SyncTreeRecursive(node.Children, node);
      }

      // An empty level still gets one marker child; a marker from an earlier sync is removed by
      // the first pass because its DataValue matches no model node.
      if (nodes.IsEmpty())
      {
        var item = new FakeTreeModelNode(ourEmptyChildrenMarker);
        if (parent == null)
          AddRootItem(item);
        else
          AddItem(item, parent);
      } 
    }

    #region RiderAbstractBatchTreeHost


    private RdAssemblyExplorerDescriptorBase CreateProtocolItem(TreeModelNode node)
    {
      return InvokeOperation<RdAssemblyExplorerDescriptorBase>(() =>
      {
        if (ReferenceEquals(node.DataValue, ourEmptyChildrenMarker))
        {
          return new RdAssemblyExplorerEmptyDescriptor();
        }

        var itemModel = new FakePresentableItem {RichText = new RichText()};
        // The presenter fills the fake item's rich text and images as if the node were expanded.
        Descriptor.Presenter.UpdateItem(node.DataValue, node, itemModel, new PresentationState() {Expanded = true});

        var richTextModel = itemModel.RichText.TODO().ToRichAttributedTextModel(myTextAttributesKeyProvider);
        var icon = itemModel.Images.IsNotEmpty() ? myIconHost.Transform(itemModel.Images[0].Icon) : null;
        var path = (node.DataValue as IFileSystemPathNode)?.Path?.FullPath;
        var parent = node.Parent;
        // Position among the parent's children, or -1 for a root node.
        int nodeIndex = parent?.Children.IndexOf(node) ?? -1;
        
        var isRootAssemblyNode = node.DataValue is MetadataItemNode;
        var isNamespace = (node.DataValue as DeclaredElementNode)?.Envoy?.GetValidDeclaredElement() is INamespace;
        // Since && binds before ||, a root assembly node is always navigable; any other node must
        // not be a namespace, must have at least one navigation point, and must not be an assembly
        // reference. The provider lookup runs inside myLogger.Catch.
        bool isNavigatable = isRootAssemblyNode ||
                             !isNamespace &&
                             myLogger.Catch(() => NavigationManager.GetInstance(mySolution)
                               .GetNavigationPoints<INavigationProvider<TreeModelNode>, TreeModelNode>(node).Any()) &&
                             !(node.DataValue is IAssemblyReferenceNode);
        return new RdAssemblyExplorerItemDescriptor(richTextModel, icon, path, nodeIndex, isNavigatable,
          node.DataValue is IAssemblyReferenceNode, node.DataValue is IAssemblyFileDiffNodeObsolete, node.HasChildren);
      });
    }

    /// <summary>
    /// Keys are consecutive: after id 41 the next node gets 42.
    /// </summary>
    protected override int GenerateNextKey(int id) => id + 1;

    public override void PerformUpdateFrom(RiderTreeNode<int, TreeModelNode, RdAssemblyExplorerDescriptorBase> node)
    {
      // A null node passes a null id to UpdateView.
      ProtocolTree.Trees[myTreeKey].UpdateView(node?.Id);
    }

    protected override void AddOrUpdateNodeInternal(RiderTreeNode<int, TreeModelNode, RdAssemblyExplorerDescriptorBase> node)
    {
      var item = new RdAssemblyExplorerItem(node.Parent?.Id, node.ProtocolItem);
      // Nodes whose DataValue carries no diff state, such as the empty marker, are sent with the
      // default value of the diff state type.
      var diffState = (node.GetValue<TreeModelNode>()?.DataValue as INodeDiffStateObsolete)?.DiffState;
      ProtocolTree.Trees[myTreeKey].Items[node.Id] = new RdAssemblyDiffItem(item, diffState.GetValueOrDefault());
    }

    protected override void RemoveNodeInternal(RiderTreeNode<int, TreeModelNode, RdAssemblyExplorerDescriptorBase> node)
    {
      ProtocolTree.Trees[myTreeKey].Items.Remove(node.Id);
    }

    #endregion

    /// <summary>
    /// Usings release in reverse order, so the batch cookie ends while the read lock and
    /// compilation context are still held. Any exception is logged and rethrown unchanged, so
    /// callers still see the failure.
    /// </summary>
    private T InvokeOperation<T>(Func<T> action)
    {
      using (mySolution.Locks.UsingReadLock())
      using (CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance))
      using (CreateBatchCookie())
        try
        {
          return action();
        }
        catch (Exception e)
        {
          myLogger.Error(e);
          throw;
        }
    }
  }
}
