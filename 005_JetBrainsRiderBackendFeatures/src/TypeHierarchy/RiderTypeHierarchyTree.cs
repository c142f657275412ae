/*
 * Mirrors a hierarchy descriptor's tree model into a protocol model that a client displays and
 * navigates. The constructor wires protocol signals: building a view walks the descriptor's model
 * breadth-first, turns each occurrence node into an item with a sequential id, and keeps the nodes
 * per view style so that ids map back to nodes for navigation and later updates. The solution-only
 * toggle goes through RefreshTree, which commits documents asynchronously, changes the descriptor
 * and rebuilds every attached view. After each PSI commit or change of observed view, every item
 * id of the observed view is queued and drained by a grouping event in time-limited steps, each
 * step re-mapping items from their current nodes. All subscriptions end with the descriptor's
 * lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Application.UI.Windows;
using JetBrains.Collections.Synchronized;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.IDE.TreeBrowser;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  public partial class RiderTypeHierarchyTree
  {
    [NotNull]
    public RdTypeHierarchyTree ProtocolTree { get; }

    /// <summary>
    /// The lifetime belongs to the descriptor's definition, so Terminate ends it and every
    /// subscription made in the constructor.
    /// </summary>
    public Lifetime Lifetime => myLifetimeDefinition.Lifetime;

    private IPsiFiles PsiFiles => mySolution.GetPsiServices().Files;

    /// <summary>
    /// Presentation pieces sent with each item: an optional module name, a qualified form with
    /// containers and a short type name.
    /// </summary>
    private struct ElementNameInfo
    {
      /// <summary>
      /// Fallback used when no declared element is available: empty container info and no module
      /// name.
      /// </summary>
      public static ElementNameInfo TypeNameOnly(string typeName) => new ElementNameInfo
      {
        ContainerInfo = "",
        TypeName = typeName
      };

      [CanBeNull]
      public string ModuleName { get; set; }

      public bool IsModuleDisambigNeeded { get; set; }

      [NotNull]
      public string ContainerInfo { get; set; }

      [NotNull]
      public string TypeName { get; set; }
    }

    /// <summary>
    /// Bursts of FireIncoming calls closer together than this interval are grouped into one handler
    /// run.
    /// </summary>
    private static readonly TimeSpan ourUpdateItemsInterval = TimeSpan.FromMilliseconds(20);
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(RiderTypeHierarchyTree));
    /// <summary>
    /// Budget handed to the activity tracker for one update step; once it runs out the step yields
    /// and reschedules itself.
    /// </summary>
    private const int TicksPerOneUpdateStep = 50;

    private readonly ISolution mySolution;
    private readonly PsiIconManager myPsiIconManager;
    private readonly IconHost myIconHost;

    private readonly IActitivityTimeTrackerFactory myActivityTimeTrackerFactory;
    private readonly GroupingEvent myUpdateItemsEvent;

    private readonly LifetimeDefinition myLifetimeDefinition;
    private readonly HierarchyDescriptorBase myTreeDescriptor;

    /// <summary>
    /// Per view style, the list index of a node equals the id of the item built from it; the whole
    /// list is replaced on each rebuild.
    /// </summary>
    private readonly Dictionary<TypeHierarchyViewStyle, List<TreeModelNode>> myViewNodesById = new Dictionary<TypeHierarchyViewStyle, List<TreeModelNode>>();
    /// <summary>
    /// Ids still waiting for re-mapping; filled when a commit or view change starts an update and
    /// drained step by step by the grouped handler.
    /// </summary>
    private readonly SynchronizedSet<int> myCurrentlyUpdatingItemIds = new SynchronizedSet<int>();

    public RiderTypeHierarchyTree(
      ISolution solution,
      PsiIconManager psiIconManager,
      IconHost iconHost,
      IActitivityTimeTrackerFactory activityTimeTrackerFactory,
      IShellLocks shellLocks,
      HierarchyDescriptorBase treeDescriptor)
    {
      mySolution = solution;
      myPsiIconManager = psiIconManager;
      myIconHost = iconHost;
      myActivityTimeTrackerFactory = activityTimeTrackerFactory;

      myLifetimeDefinition = treeDescriptor.LifetimeDefinition;

      // The grouped handler takes a read lock and commits all documents before running one update
      // step.
      myUpdateItemsEvent = shellLocks.GroupingEvents.CreateEvent(Lifetime, nameof(RiderTypeHierarchyTree) + ".UpdateItemsEvent", ourUpdateItemsInterval, Rgc.Guarded, () => ReadLockCookie.Execute(CommitAndUpdateCurrentTreeItemsStep));

      myTreeDescriptor = treeDescriptor;

      ProtocolTree = new RdTypeHierarchyTree(treeDescriptor.SupportedViewStyles().ToArray());

      // The header name is computed once from the descriptor's target; if the target is not a
      // valid declared element it reads "Type".
      var elementNameInfo = GetTypeName(treeDescriptor);
      ProtocolTree.BaseTypeName.Value = elementNameInfo.TypeName;
      ProtocolTree.BaseTypeContainerInfo.Value = elementNameInfo.ContainerInfo;
      
      ProtocolTree.BuildView.Advise(Lifetime, args => BuildAndAttachView(args.Style));

      ProtocolTree.IsShowingElementsFromThisSolution.Advise(Lifetime, ShowElementsFromThisSolution);
      
      ProtocolTree.Refresh.Advise(Lifetime, _ => Refresh());

      ProtocolTree.ViewToObserveChanges.Advise(Lifetime, _ => UpdateAllTreeItems());

      // Every PSI commit restarts the item update for the currently observed view.
      PsiFiles.ObserveAfterCommit(Lifetime, UpdateAllTreeItems);
    }

    private void AttachView(RdTypeHierarchyTreeView view) => ProtocolTree.Views.Add(view.Style, view);

    [CanBeNull]
    public TreeModelNode GetViewNode(TypeHierarchyViewStyle style, int itemId)
    {
      // Returns null for a style whose view was never built or for an id outside the node list,
      // for example a stale id sent after a rebuild produced fewer items.
      if (!myViewNodesById.TryGetValue(style, out var viewNodes))
        return null;

      if (itemId < 0 || itemId >= viewNodes.Count)
        return null;

      return viewNodes[itemId];
    }

    public void Terminate()
    {
      myLifetimeDefinition.Terminate();
    }

    private void SetViewNodes(TypeHierarchyViewStyle style, [NotNull] List<TreeModelNode> nodes)
    {
      myViewNodesById[style] = nodes;
    }

    private void UpdateAllTreeItems()
    {
      // With no observed view there is nothing to keep current.
      if (!ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault.HasValue)
        return;

      if (!ProtocolTree.Views.TryGetValue(ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault.Value, out var view))
        return;

      ourLogger.Trace($"Starting async update process for {view.Items.Count} items in view {ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault}");

      // Clearing before refilling restarts the pass: ids left over from an unfinished pass are
      // requeued together with all current ones.
      myCurrentlyUpdatingItemIds.Clear();
      myCurrentlyUpdatingItemIds.AddRange(view.Items.Keys);

      myUpdateItemsEvent.FireIncoming();
    }

    private void UpdateCurrentTreeItemsStep()
    {
      if (!ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault.HasValue)
        return;

      if (!ProtocolTree.Views.TryGetValue(ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault.Value, out var view))
        return;

      var tracker = myActivityTimeTrackerFactory.Create(TicksPerOneUpdateStep);

      var updatedItemsInCurrentStep = 0;

      foreach (var itemId in myCurrentlyUpdatingItemIds)
      {
        // Each id is removed before it is processed, so a step that stops early leaves only
        // unprocessed ids for the next step.
        myCurrentlyUpdatingItemIds.Remove(itemId);
        if (!view.Items.TryGetValue(itemId, out var item))
          continue;
        // Ids with no stored node are dropped from the queue without being re-mapped.
        var viewNode = GetViewNode(view.Style, itemId);
        if (viewNode != null)
        {
          // The item keeps its id and parent id; only its presentation is recomputed from the
          // node's current state.
          view.Items[itemId] = MapOccurrence(viewNode, item.ParentId, itemId);
          updatedItemsInCurrentStep++;
        }

        // When the time budget runs out, the event is fired again so the remaining ids are handled
        // in a later grouped run.
        if (tracker.ShouldStop)
        {
          ourLogger.Trace($"Updated {updatedItemsInCurrentStep} items in view {ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault}, queued {myCurrentlyUpdatingItemIds.Count} items");

          myUpdateItemsEvent.FireIncoming();

          return;
        }
      }

      ourLogger.Trace($"Updated {updatedItemsInCurrentStep} items in view {ProtocolTree.ViewToObserveChanges.Maybe.ValueOrDefault}, update finished");
    }

    /// <summary>
    /// Builds two texts from the same element: ContainerInfo with qualified type and member
    /// containers plus parameter types and names, and TypeName as the short name only. A module
    /// name is set only for compiled elements whose module has a containing project module.
    /// </summary>
    private static ElementNameInfo GetTypeName([NotNull] IDeclaredElement element)
    {
      var languageType = PresentationUtil.GetPresentationLanguage(element);

      string FormatWithStyle(DeclaredElementPresenterStyle style) =>
        DeclaredElementPresenter.Format(languageType, style, element).Text;

      var result = new ElementNameInfo();

      if (element is ICompiledElement compiledElement)
      {
        var projectModuleElement = compiledElement.Module.ContainingProjectModule;
        if (projectModuleElement != null)
        {
          result.ModuleName = GotoMenuItemUtil.GetModuleName(projectModuleElement, false);
          result.IsModuleDisambigNeeded = GotoMenuItemUtil.IsDisambigNeeded(projectModuleElement);
        }
      }

      var styleWithContainers = new DeclaredElementPresenterStyle
      {
        ShowTypeContainer = TypeContainerStyle.QualifiedStyle,
        ShowMemberContainer = MemberContainerStyle.QualifiedStyle,
        MemberContainerQualified = true,
        ShowParameterTypes = true,
        ShowParameterNames = true
      };
      result.ContainerInfo = FormatWithStyle(styleWithContainers);

      var styleWithoutContainers = new DeclaredElementPresenterStyle
      {
        ShowName = NameStyle.ShortName
      };
      result.TypeName = FormatWithStyle(styleWithoutContainers);

      return result;
    }

    private static ElementNameInfo GetTypeName([NotNull] HierarchyDescriptorBase descriptor)
    {
      // Only descriptors targeting a declared element envoy yield a real name; any other
      // descriptor, or an invalid target, falls back to "Type".
      if (descriptor is HierarchyDescriptor<IDeclaredElementEnvoy> declarationMemberDescriptor)
      {
        var element = declarationMemberDescriptor.Target.Value.GetValidDeclaredElement();
        if (element != null)
        {
          return GetTypeName(element);
        }
      }

      return ElementNameInfo.TypeNameOnly("Type");
    }

    public void BuildAndAttachView(TypeHierarchyViewStyle style)
    {
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var view = CreateView(style);
        AttachView(view);
        // The view is marked ready only after its items are filled and it is added to the
        // protocol's view map.
        view.IsReady.Value = true;
      }
    }

    private void ShowElementsFromThisSolution(bool showElementsFromThisSolution)
    {
      // The modifier assigns the flag to ExcludeExternalElements and runs inside the refresh after
      // documents are committed, before the views are rebuilt.
      RefreshTree(() => myTreeDescriptor.ExcludeExternalElements = showElementsFromThisSolution,
        $"ExcludeExternalElements = {showElementsFromThisSolution}");
    }

    private RdTypeHierarchyTreeView CreateView(TypeHierarchyViewStyle style)
    {
      var view = new RdTypeHierarchyTreeView(style);

      RebuildViewItems(view);

      view.Navigate.Advise(Lifetime, args => Navigate(style, args.ItemId, args.RequestFocus));

      return view;
    }

    private void RebuildViewItems(RdTypeHierarchyTreeView view)
    {
      view.Items.Clear();
      // The descriptor's view style is switched to this view's style before its model is walked.
      myTreeDescriptor.ViewStyle.Value = view.Style;
      var nodes = new List<TreeModelNode>();

      var items = new List<RdTypeHierarchyTreeItem>();
      var occurrencesToItemsIds = new Dictionary<TreeModelNode, int>();

      // Only the first non-null root is traversed.
      var root = myTreeDescriptor.Model.Roots.FirstNotNull();
      if (root == null)
      {
        return;
      }

      var queue = new Queue<TreeModelNode>();
      queue.Enqueue(root);
      while (queue.Count > 0)
      {
        var dequeueResult = queue.Dequeue();

        // Only occurrence nodes become items, but children of every node are still queued. Because
        // the walk is breadth-first, a parent is always numbered before its children: a root
        // occurrence gets id 0, its two children ids 1 and 2, and a child of item 1 gets id 3 with
        // parent 1. A node whose parent is not an occurrence gets a null parent id and shows at
        // top level.
        if (dequeueResult.DataValue is IOccurrence)
        {
          var itemId = items.Count;
          int? parentId = (dequeueResult.Parent != null && occurrencesToItemsIds.TryGetValue(dequeueResult.Parent, out var itemParent))
            ? itemParent
            : (int?) null;

          items.Add(MapOccurrence(dequeueResult, parentId, itemId));
          occurrencesToItemsIds.Add(dequeueResult, itemId);
          nodes.Add(dequeueResult);
        }

        foreach (TreeModelNode child in dequeueResult.Children)
        {
          queue.Enqueue(child);
        }
      }

      // Item ids run from 0 to count minus one in traversal order, matching the indices in the
      // node list stored below.
      for (var i = 0; i < items.Count; ++i)
      {
        view.Items.Add(i, items[i]);
      }

      SetViewNodes(view.Style, nodes);
    }

    private RdTypeHierarchyTreeItem MapOccurrence(TreeModelNode node, int? parentId, int id)
    {
      // The hierarchy's target is resolved again for each item so the item equal to it can be
      // flagged as current.
      var typeHierarchyDescriptor = myTreeDescriptor as HierarchyDescriptor<IDeclaredElementEnvoy>;
      var rootDeclaredElement = typeHierarchyDescriptor?.Target.Value?.GetValidDeclaredElement();

      var occurrence = (IOccurrence)node.DataValue;
      var declaredElement = occurrence.GetDeclaredElement();

      // Occurrences without a declared element get the generic "Type" name and no icon.
      var presentationInfo = declaredElement == null ? ElementNameInfo.TypeNameOnly("Type") : GetTypeName(declaredElement);

      var projectItemId = GetProjectItemId(mySolution, occurrence);

      IconId icon = declaredElement == null ? null : myPsiIconManager.GetImage(declaredElement, declaredElement.PresentationLanguage, true);
      var iconModel = icon == null ? null : myIconHost.Transform(icon);

      var isCurrentElement = declaredElement != null && Equals(declaredElement, rootDeclaredElement);

      return new RdTypeHierarchyTreeItem(id, parentId, projectItemId, presentationInfo.ModuleName,
        presentationInfo.IsModuleDisambigNeeded, presentationInfo.ContainerInfo, presentationInfo.TypeName, iconModel,
        occurrence.IsValid, isCurrentElement);
    }

    private void RefreshTree(Action treeModifier, string nameForLog)
    {
      ourLogger.Trace($"Refresh called ({nameForLog})");
      // Stays true until the asynchronous rebuild finishes.
      ProtocolTree.IsRefreshing.Value = true;

      void CommitAndRefresh()
      {
        PsiFiles.CommitAllDocumentsAsync(() =>
        {
          // Commit callbacks can arrive after the tree was terminated, so work is skipped once the
          // lifetime is over.
          if (!myLifetimeDefinition.Lifetime.IsAlive) return;
          ourLogger.Trace($"Refresh started async ({nameForLog})");
          using (ReadLockCookie.Create())
          using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
          {
            treeModifier();
            RebuildAllViews();
          }

          ProtocolTree.IsRefreshing.Value = false;
          ourLogger.Trace($"Refresh finished async ({nameForLog})");
        }, () =>
        {
          // An interrupted commit is retried by calling CommitAndRefresh again, repeating until a
          // commit succeeds or the lifetime ends.
          if (!myLifetimeDefinition.Lifetime.IsAlive) return;
          ourLogger.Info($"PsiFiles.CommitAllDocumentsAsync interrupted; scheduling refresh again ({nameForLog})");
          CommitAndRefresh();
        });
      }

      // The first commit request is issued under a read lock.
      using (ReadLockCookie.Create())
      {
        CommitAndRefresh();
      }
    }

    private void RebuildAllViews()
    {
      foreach (var view in ProtocolTree.Views.Values)
      {
        RebuildViewItems(view);
      }
    }

    private void Navigate(TypeHierarchyViewStyle style, int itemId, bool requestFocus)
    {
      var popupWindowContext = mySolution.GetComponent<IMainWindowPopupWindowContext>();
      // Unknown ids and nodes that are not occurrences are ignored.
      if (!(GetViewNode(style, itemId)?.DataValue is IOccurrence occurrence))
        return;
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        occurrence.Navigate(mySolution, popupWindowContext.Source,
          requestFocus, TabOptions.NoActivate);
      }
    }

    private static int GetProjectItemId(ISolution solution, IOccurrence occurrence)
    {
      var projectElement = occurrence.GetProjectModelElementEnvoy()?.GetValidProjectElement();
      // Zero is sent when the occurrence has no valid project model element.
      if (projectElement == null)
        return 0;

      var viewHost = solution.GetComponent<ProjectModelViewHost>();
      return viewHost.GetIdByProjectModelElement(projectElement);
    }

    private void CommitAndUpdateCurrentTreeItemsStep()
    {
      // An update step runs only after all documents are committed; if the commit is interrupted,
      // the event is fired again so the step is retried in a later grouped run.
      PsiFiles.CommitAllDocumentsAsync(UpdateCurrentTreeItemsStep, myUpdateItemsEvent.FireIncoming);
    }
  }
}
