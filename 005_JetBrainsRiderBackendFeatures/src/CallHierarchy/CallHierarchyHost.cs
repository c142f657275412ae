/*
 * Serves call hierarchy requests from the client protocol. The host registers a handler that,
 * under a read action, builds a data context from the request, picks a root declared element and
 * creates a session for it. The session keeps one TreeState at a time, which is rebuilt when the
 * view type changes or on refresh, and maps integer ids to call hierarchy nodes so the client can
 * request children and navigate by id alone. Nodes are sent to the client as elements with rich
 * text, icons and a file path. A session's tree is created in CreateLazyModel, which must run
 * before any handler, and its controller lifetime ends when the request lifetime ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.IDE;
using JetBrains.IDE.TreeBrowser;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.CallHierarchy.FindResults;
using JetBrains.MelbeTra.Feature.Services.CallHierarchy.Impl;
using JetBrains.MelbeTra.Feature.Services.Navigation.Utils;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Tree.Async;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Controller;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes.Incoming;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes.Outgoing;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Strategy;
using JetBrains.MelbeTra.Features.Inspections.Resources;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Usages;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.CallHierarchy
{
  [SolutionComponent(InstantiationEx.LegacyDefault)]
  public class CallHierarchyHost
  {
    [NotNull] private readonly IMainWindowPopupWindowContext myWindowPopupWindowContext;
    [NotNull] private readonly ILogger myLogger;

    public CallHierarchyHost([NotNull] ISolution solution, [NotNull] IconHost iconHost,
      [NotNull] CallHierarchyExplorerViewManager callHierarchyManager,
      [NotNull] IMainWindowPopupWindowContext windowPopupWindowContext,
      [NotNull] ITextAttributesKeyProvider textAttributesKeyProvider, [NotNull] ILogger logger)
    {
      IconHost = iconHost;
      myWindowPopupWindowContext = windowPopupWindowContext;
      myLogger = logger;

      TextAttributesKeyProvider = textAttributesKeyProvider;
      CallHierarchyExplorerViewManager = callHierarchyManager;
      // Registers StartNewSession as the handler for the protocol's session start call; besides
      // this registration the solution is not kept.
      solution.GetProtocolSolution().GetCallHierarchyModel().StartNewSession.Set(StartNewSession);
    }

    [NotNull] public CallHierarchyExplorerViewManager CallHierarchyExplorerViewManager { get; }
    [NotNull] public PopupWindowContextSource PopupWindowContextSource => myWindowPopupWindowContext.Source;
    [NotNull] public IconHost IconHost { get; }
    [NotNull] public ITextAttributesKeyProvider TextAttributesKeyProvider { get; }

    [ItemCanBeNull]
    private async Task<RdCallHierarchySession> StartNewSession(Lifetime lifetime, RdCallHierarchySessionStartArgs args)
    {
      // The tree, including its root element's id and presentation, is built inside the read
      // action; only the returned factory, which creates the protocol object and wires its
      // handlers, runs after the await via Invoke.
      Func<RdCallHierarchySession>? model = await ShellLifetimes.StartReadActionAsync(lifetime, () =>
      {
        // The data context lives on a local lifetime that ends when this lambda returns, so it is
        // used only to choose the root.
        IDeclaredElement root = Lifetime.Using(localLifetime =>
        {
          IDataContext dataContext = Shell.Instance.GetComponent<RdDataContextFactory>()
            .CreateDataContextFrom(localLifetime, args.DataContext);
          return CreateRootElements(localLifetime, dataContext);
        });
        // When no root is found the factory is null and the task yields null, which matches
        // ItemCanBeNull.
        if (root == null) return null;
        var session = new CallHierarchySession(this, myLogger, root);
        // Ending the request lifetime terminates the session's current tree controller.
        lifetime.OnTermination(session.Terminate);
        return session.CreateLazyModel();
      });
      return model?.Invoke();
    }

    [CanBeNull]
    private static IDeclaredElement CreateRootElements(Lifetime lifetime, [NotNull] IDataContext dataContext)
    {
      return lifetime.Execute(() =>
      {
        // The language of the first declared element in the context selects the language service;
        // with no declared elements, there is no root and no session.
        PsiLanguageType? languageType = dataContext.GetData(PsiDataConstants.DECLARED_ELEMENTS)?.FirstOrDefault()
          ?.PresentationLanguage;
        if (languageType == null) return null;

        ICallHierarchyLanguageSpecific callHierarchy =
          LanguageManager.Instance.TryGetService<ICallHierarchyLanguageSpecific>(languageType);

        // A language service decides the root for incoming calls; without one, the first declared
        // element itself is the root.
        if (callHierarchy != null)
        {
          return callHierarchy.GetDeclaredElementForIncomingCalls(dataContext);
        }

        return dataContext.GetData(PsiDataConstants.DECLARED_ELEMENTS)?.FirstOrDefault();
      });
    }
  }

  public sealed class CallHierarchySession
  {
    [NotNull] private readonly CallHierarchyHost myHost;
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IDeclaredElement myRoot;
    /// <summary>
    /// Stays null until ResetTree runs; every handler dereferences it with NotNull, so
    /// CreateLazyModel must be called first.
    /// </summary>
    [CanBeNull] private TreeState myTree = null;

    /// <summary>
    /// Remembered so SetViewType can skip a rebuild, and Refresh can rebuild with the same view
    /// type.
    /// </summary>
    private RdCallHierarchyViewType myViewType;

    public CallHierarchySession([NotNull] CallHierarchyHost host, [NotNull] ILogger logger, IDeclaredElement root)
    {
      myHost = host;
      myLogger = logger;
      myRoot = root;
    }

    public Func<RdCallHierarchySession> CreateLazyModel()
    {
      // The first tree always shows callers, and its root is the first cached node, so it gets id
      // 0.
      var cachedRoot = ResetTree(RdCallHierarchyViewType.Callers).NotNull("ResetTree(RdCallHierarchyViewType.Callers)");

      return () =>
      {
        var result = new RdCallHierarchySession(cachedRoot);
        result.GetChildren.Set(GetChildren);
        // These subscriptions use an eternal lifetime, so they are not removed while the protocol
        // object exists.
        result.Navigate.Advise(Lifetime.Eternal, Navigate);
        result.SetViewType.Advise(Lifetime.Eternal, SetViewType);
        result.Refresh.Advise(Lifetime.Eternal, Refresh);
        return result;
      };
    }

    /// <summary>
    /// Runs as an interruptible background read under lt: looks up the parent by id, expands it,
    /// then caches and converts each child so that the client receives new ids to request further
    /// levels.
    /// </summary>
    private Task<List<RdCallHierarchyElement>> GetChildren(Lifetime lt, int id)
    {
      return ShellLifetimes.StartBackgroundInterruptableRead(lt, () =>
      {
        using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
        {
          myLogger.Trace($"Getting children of id = {id}...");
          var parent = myTree.NotNull().GetElement(id);
          myLogger.Trace($"Getting children of id = {id} -> found {parent}");
          // Nulls returned by ToRdModel are dropped from the list.
          var result = myTree.NotNull().EvaluateChildren(parent, lt).SelectNotNull(ToRdModel).ToList();
          myLogger.Trace($"Getting children of id = {id} -> [{result.Select(child => child.Id).AggregateString()}]");
          return result;
        }
      });
    }

    private void Navigate(RdCallHierarchySessionNavigateArgs args)
    {
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var requestFocus = args.RequestFocus;
        var callHierarchyNode = myTree.NotNull().GetElement(args.Id);
        myLogger.Trace($"Navigating to {callHierarchyNode} (requestFocus = {requestFocus})");
        // Both the node and its parent are passed to the controller, and the target opens in a
        // pinned tab.
        myTree.NotNull().Controller.Navigate(callHierarchyNode, callHierarchyNode.Parent, myHost.PopupWindowContextSource, requestFocus, TabOptions.PinnedTabAndPinsIt);
      }
    }

    private void SetViewType(RdCallHierarchyViewType viewType)
    {
      myLogger.Trace($"Switching view type to {viewType}");
      // An unchanged view type keeps the current tree, so ids already sent to the client stay
      // valid.
      if (myViewType == viewType) return;
      ResetTree(viewType);
    }

    /// <summary>
    /// Rebuilds with the current view type; the new tree restarts ids at 0.
    /// </summary>
    private void Refresh(Unit _)
    {
      myLogger.Trace("Refreshing tree");
      ResetTree(myViewType);
    }

    /// <summary>
    /// Terminates the old controller before the new tree is built under a read lock, then returns
    /// the new root as a protocol element.
    /// </summary>
    private RdCallHierarchyElement ResetTree(RdCallHierarchyViewType viewType)
    {
      myTree?.Terminate();
      using (ReadLockCookie.Create())
      {
        myViewType = viewType;
        myTree = new TreeState(myRoot, viewType, myHost.CallHierarchyExplorerViewManager);
        return ToRdModel(myTree.Strategy.Tree.RootNode);
      }
    }

    [CanBeNull]
    private RdCallHierarchyElement ToRdModel(CallHierarchyNode element)
    {
      // A node that was seen before keeps its id, so requesting the same children again does not
      // grow the map.
      var id = myTree.NotNull().CacheElement(element);
      myLogger.Trace($"Caching element, id = {id}, element = {element}");
      var presentableItem = myTree.NotNull().PresentNode(element);
      var text = presentableItem.RichText.ToRichAttributedTextModel(myHost.TextAttributesKeyProvider);
      // TransformIcon maps the arrow icons to null, and SelectNotNull removes them from the row.
      var icon = new RowIconModel(presentableItem.Images.SelectNotNull(TransformIcon).ToList());
      var filePath = GetContainingFilePath(element);
      return new RdCallHierarchyElement(id, filePath.ToRd(), text, icon);
    }

    [CanBeNull]
    private IconModel TransformIcon([NotNull] PresentableItemImage image)
    {
      var iconId = image.Icon;
      // The three call direction arrows are left out, so only the remaining icons are sent.
      if (iconId == CallHierarchyThemedIcons.CalledByArrow.Id
          || iconId == CallHierarchyThemedIcons.CalledArrow.Id
          || iconId == CallHierarchyThemedIcons.CalledVirtualArrow.Id)
        return null;
      return myHost.IconHost.Transform(iconId);
    }

    [CanBeNull]
    private static VirtualFileSystemPath GetContainingFilePath([NotNull] CallHierarchyNode node)
    {
      // Uses the file of the declared element's occurrence; when it has none, an empty path for
      // the solution context is used.
      return CallHierarchyExplorerViewManager.GetDeclaredElement(node).CreateOccurrence().GetFileSystemPath() ??
             VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
    }

    public void Terminate()
    {
      myTree?.Terminate();
    }

    private class TreeState
    {
      /// <summary>
      /// Mapping in both directions gives id to node for client requests and node to id for reusing
      /// ids.
      /// </summary>
      [NotNull] private readonly BidirectionalMapOnDictionary<int, CallHierarchyNode> myElements;
      /// <summary>
      /// Next id to hand out: the root gets 0, and its first two children get 1 and 2.
      /// </summary>
      private int myElementCounter;

      public TreeState(IDeclaredElement node, RdCallHierarchyViewType viewType,
        CallHierarchyExplorerViewManager callHierarchyManager)
      {
        myElements = new BidirectionalMapOnDictionary<int, CallHierarchyNode>();
        var element = new DeclaredElementInstance<IDeclaredElement>(node);
        // Callers build an incoming strategy and controller, callees build outgoing ones, and any
        // other value throws.
        switch (viewType)
        {
          case RdCallHierarchyViewType.Callers:
            Strategy =
              callHierarchyManager.CreateIncomingStrategy(new CallHierarchyIncomingDeclaredElementNode(element),
                filter: null);
            Controller = callHierarchyManager.CreateIncomingController(string.Empty, Strategy);
            break;
          case RdCallHierarchyViewType.Callees:
            Strategy =
              callHierarchyManager.CreateOutgoingStrategy(new CallHierarchyOutgoingDeclaredElementNode(element),
                filter: null);
            Controller = callHierarchyManager.CreateOutgoingController(string.Empty, Strategy);
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(viewType), viewType, null);
        }
      }

      [NotNull] public CallGraphTreeStrategyBase Strategy { get; }
      [NotNull] public CallHierarchyExplorerControllerBase Controller { get; }

      public CallHierarchyNode GetElement(int id) => myElements[id];

      public int CacheElement(CallHierarchyNode element)
      {
        if (myElements.TryGetLeftByRight(element, out var id))
        {
          return id;
        }
        else
        {
          var number = myElementCounter++;
          myElements.Add(number, element);
          return number;
        }
      }

      /// <summary>
      /// Ending the controller's lifetime definition is how both Refresh and session termination
      /// release this tree.
      /// </summary>
      public void Terminate() => Controller.LifetimeDefinition.Terminate();

      [NotNull]
      public IPresentableItem PresentNode(CallHierarchyNode node)
      {
        // The presenter fills this item from the node; Single throws unless the model holds
        // exactly one node for the data node.
        var presentableItem = new FakePresentableItem();
        var modelNode = Controller.Model.GetNodes(node).Single();
        Controller.Presenter.UpdateItem(node, modelNode, presentableItem, new PresentationState());
        return presentableItem;
      }

      public IEnumerable<CallHierarchyNode> EvaluateChildren(CallHierarchyNode parentNode, Lifetime lifetime)
      {
        // The indicator is cancelled when the lifetime ends, so an interrupted request can stop
        // the expansion.
        var pi = new ProgressIndicator(lifetime);
        lifetime.OnTermination(() => { pi.IsCanceled.Value = true; });
        Strategy.BuildOutgoing(parentNode, pi);
        // After BuildOutgoing fills the model, the children of the parent's model nodes are
        // unwrapped back to call hierarchy nodes.
        return Controller.Model.GetNodes(parentNode).SelectMany(node => node.Children)
          .Select(node => (CallHierarchyNode) node.GetMeaningfulDataValue());
      }
    }
  }
}
