/*
 * Maintains a code-structure tree for the file in the last focused text control and publishes it
 * through CodeStructureTree, but only while the popup or the tool window is visible. Either
 * visibility flag turning true starts a document-change subscription under its own lifetime, and a
 * text-control change while neither is visible ends it. Before each commit, BuildTrees wraps the
 * base build action. It either builds a basic tree from the active tree model, or, when an
 * extended-structure language accepts the file and a goto controller can be created, waits for
 * both the basic tree and the goto member list and merges them. Each build runs in a fresh query
 * lifetime that is terminated once its result is published, and IsCalculated tells whether the
 * published tree is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Features.Inspections.CodeStructure;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToClassMember;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.PerformanceThreshold;
using JetBrains.Rider.Backend.Features.Goto;
using JetBrains.Rider.Backend.Features.TextControls;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  [SolutionComponent]
  internal class RiderCodeStructureBrowser : CodeStructureBrowser
  {
    /// <summary>
    /// Owns the document-change subscription; null when no subscription exists, created in
    /// SubscribeForUpdates and cleared by DisposeListeners.
    /// </summary>
    [CanBeNull] private LifetimeDefinition myCodeStructureLifetimeDef;
    /// <summary>
    /// Materialized once at construction; BuildTrees uses the first entry whose IsValid accepts the
    /// file's primary PSI language.
    /// </summary>
    [NotNull] [ItemNotNull] private readonly IExtendedFileStructureLanguage[] myExtendedFileStructureLanguages;
    [NotNull] private readonly IExternalSourcesNavigationContextService myExternalSourcesService;
    [NotNull] private readonly RiderTextControlIdHost myTextControlIdHost;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IMainWindowPopupWindowContext myMainWindowPopupWindowContext;
    /// <summary>
    /// Each BuildTrees call takes Next(), which ends the previous query lifetime, so subscriptions
    /// and background builders of a superseded build stop; result handlers also terminate the
    /// current one after publishing.
    /// </summary>
    [NotNull] private readonly SequentialLifetimes myQueryLifetimes;

    /// <summary>
    /// The flag is false for the placeholder root set on a text-control change and true once a
    /// build has produced a real tree.
    /// </summary>
    [NotNull] public readonly ViewableProperty<(RiderCodeStructureBuildContext buildContext, bool calculated)>
      CodeStructureTree = new ViewableProperty<(RiderCodeStructureBuildContext buildContext, bool calculated)>();

    /// <summary>
    /// Together with IsPopupVisible this decides whether updates are subscribed; a single
    /// subscription serves both views.
    /// </summary>
    [NotNull] public readonly IViewableProperty<bool> IsToolWindowVisible = new ViewableProperty<bool>(false);
    [NotNull] public readonly IViewableProperty<bool> IsPopupVisible = new ViewableProperty<bool>(false);

    // Workaround to update the tree only once
    public bool IsCalculated { get; private set; }


    public RiderCodeStructureBrowser(
      Lifetime lifetime, [NotNull] ISolution solution, [NotNull] ITextControlManager textControlManager,
      [NotNull] ChangeManager changeManager, [NotNull] IShellLocks locks, [NotNull] AsyncCommitService commitService,
      [NotNull] DocumentManager documentManager, [NotNull] IPsiFiles psiFiles, [NotNull] ISettingsStore settingsStore,
      [NotNull] NavigationManager navigationManager, [NotNull] PerformanceThresholds thresholds,
      [NotNull] IconHost iconHost, [NotNull] IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      [NotNull] IExternalSourcesNavigationContextService externalSourcesService,
      [NotNull] [ItemNotNull] IEnumerable<IExtendedFileStructureLanguage> extendedFileStructureLanguages,
      [NotNull] RiderTextControlIdHost textControlIdHost, [NotNull] ILogger logger) 
      : base(lifetime, solution, textControlManager, changeManager, locks, commitService, documentManager, psiFiles,
        settingsStore, navigationManager, thresholds)
    {
      // Query lifetimes are children of the component lifetime, so all pending builds end with the
      // component.
      myQueryLifetimes = new SequentialLifetimes(lifetime);
      myIconHost = iconHost;
      myMainWindowPopupWindowContext = mainWindowPopupWindowContext;
      myExternalSourcesService = externalSourcesService;
      myTextControlIdHost = textControlIdHost;
      myExtendedFileStructureLanguages = extendedFileStructureLanguages.ToArray();
      myLogger = logger;

      // Skips subscribing when the tool window already holds a live subscription, so showing both
      // views never creates two.
      IsPopupVisible.WhenTrue(lifetime, _ =>
      {
        if (IsToolWindowVisible.Value || myCodeStructureLifetimeDef is {Lifetime: {IsAlive: true}}) return;
        SubscribeForUpdates(lifetime, locks);
      });
      
      IsToolWindowVisible.WhenTrue(lifetime, _ =>
      {
        if (IsPopupVisible.Value ||  myCodeStructureLifetimeDef is {Lifetime: {IsAlive: true}}) return;
        SubscribeForUpdates(lifetime, locks);
      });
    }

    /// <summary>
    /// Terminates the subscription lifetime and marks the tree stale; an already terminated
    /// definition is left untouched, and a null one only logs a warning.
    /// </summary>
    protected virtual void DisposeListeners()
    {
      if (myCodeStructureLifetimeDef != null)
      {
        if (!myCodeStructureLifetimeDef.Lifetime.IsAlive)
        {
          return;
        }

        IsCalculated = false;
        myCodeStructureLifetimeDef.Terminate();
        myCodeStructureLifetimeDef = null;
      }
      else
      {
        myLogger.Warn($"Lifetime defiinition is expected to be not null at this point.");
      }
    }

    /// <summary>
    /// The new definition is a child of the component lifetime passed in, and the base change
    /// handling is subscribed under it; a non-null existing definition only produces a warning
    /// before the field is replaced.
    /// </summary>
    private void SubscribeForUpdates(Lifetime lifetime, [NotNull] IShellLocks locks)
    {
      if (myCodeStructureLifetimeDef != null)
      {
        myLogger.Warn($"CodeStructureLifetimeDef != null");
      }

      myCodeStructureLifetimeDef = new LifetimeDefinition(lifetime);
      SubscribeForDocumentModelChanges(myCodeStructureLifetimeDef.Lifetime, locks, true);
    }


    /// <summary>
    /// Takes the first source file of the current client's last focused text control; returns null
    /// with a warning when no control is focused.
    /// </summary>
    [CanBeNull]
    private IPsiSourceFile CurrentSourceFile
    {
      get
      {
        var focusedTextControl = TextControlManager.LastFocusedTextControlPerClient.ForCurrentClient();
        if (focusedTextControl == null)
        {
          myLogger.Warn($"Focused text control is null");
          return null;
        }

        return focusedTextControl.TryGetSourceFiles(Solution).FirstOrDefault();
      }
    }


    /// <summary>
    /// Hands the base class BuildTrees instead of its own action; BuildTrees fetches and wraps the
    /// base action itself.
    /// </summary>
    public override Action? BeforeCommit()
    {
      return BuildTrees;
    }


    /// <summary>
    /// Null controls are ignored. When neither view is visible the subscription is dropped;
    /// otherwise the tree is reset to a lone root placeholder marked not calculated, so views show
    /// no stale structure from the previous file until the new build publishes.
    /// </summary>
    protected override void OnTextControlChanged(IShellLocks locks, ITextControl value, Lifetime valueLifetime)
    {
      if (value == null)
      {
        return;
      }

      IsCalculated = false;
      if (!IsPopupVisible.Value && !IsToolWindowVisible.Value)
      {
        DisposeListeners();
      }
      else
      {
        var defaultNode = new CodeStructureTreeNode(
          0,
          new List<int>(),
          CodeStructureFilterUtil.DisabledFilters,
          new List<string>(), false, -1, -1, "root", null, null);
        var defaultContext = new RiderCodeStructureBuildContext(
          new CodeStructureTreeNodesList(nodes: new List<CodeStructureTreeNode> {defaultNode}),
          new List<IFileStructureElement>());

        CodeStructureTree.Value = (defaultContext, false);
        base.OnTextControlChanged(locks, value, valueLifetime);
      }
    }

    /// <summary>
    /// Changing preprocessor directive display invalidates the current tree before the base handler
    /// runs.
    /// </summary>
    protected override void OnShowPreprocessorDirectivesChange(PropertyChangedEventArgs<bool> propertyChangedEventArgs)
    {
      IsCalculated = false;
      base.OnShowPreprocessorDirectivesChange(propertyChangedEventArgs);
    }


    private void BuildTrees()
    {
      // A null action means the base has nothing to build, so no query lifetime is started.
      var buildBasicTree = base.BeforeCommit();

      if (buildBasicTree == null)
      {
        myLogger.Trace($"Build basic tree action is null");
        return;
      }
      
      // Starting the next query lifetime cancels whatever the previous call left running.
      var queryLifetime = myQueryLifetimes.Next();
      var currentSourceFile = CurrentSourceFile;
      var id = DocumentIdFrom(currentSourceFile);
      var languageType = currentSourceFile?.PrimaryPsiLanguage;
      var registeredProvider = myExtendedFileStructureLanguages
        .Where(e => e.IsValid(languageType))
        .FirstNotNull();
      var supportsExtendedStructure = registeredProvider != null;
      var fileName = currentSourceFile?.Name;
      myLogger.Trace($"Extended file structure support is {(supportsExtendedStructure ? "supported" : "not supported")} {(fileName != null ? $"for {fileName}" : "")}");
      // The controller is null when no source file is found, so the basic tree is used then even
      // if a provider matched.
      var controller = CreateController(queryLifetime);
      if (supportsExtendedStructure && controller != null)
        BuildExtendedTree(queryLifetime, buildBasicTree, controller, id, registeredProvider);
      else
        BuildBasicTree(queryLifetime, buildBasicTree, id);
    }

    /// <summary>
    /// Normally the project file's document id. A project-file id with element id 0 means the file
    /// isn't in the project; then the focused text control's document id is used so the tree's id
    /// matches the editor's. With no focused control the original id is returned; with no known
    /// text-control id the result is null.
    /// </summary>
    private RdDocumentId? DocumentIdFrom(IPsiSourceFile? currentSourceFile)
    {
      RdDocumentId? documentId = currentSourceFile.ToProjectFile()?.CreateDocumentId();
      if (documentId is not RdProjectFileDocumentId projectFileDocumentId) return documentId;
      if (projectFileDocumentId.ProjectModelElementId != 0) return documentId;
      
      // projectFileDocumentId.ProjectModelElementId == 0 in cases when file isn't part of project (e.g. *.cs file)
      // Currently creating ID to align with the document Id for the text control
      
      var focusedTextControl = TextControlManager.LastFocusedTextControlPerClient.ForCurrentClient();
      if (focusedTextControl == null) return documentId;
      var textControlId = myTextControlIdHost.GetTextControlId(focusedTextControl);
      return textControlId?.DocumentId;
    }

    
    /// <summary>
    /// Subscribes to tree-model changes before invoking the build action, so a change raised while
    /// the action runs is still seen. Each change starts a background builder; its single result is
    /// published and the query lifetime ends, which also removes this subscription.
    /// </summary>
    private void BuildBasicTree(Lifetime queryLifetime, Action buildBasicTree, [CanBeNull] RdDocumentId? id)
    {
      OnActiveTreeModelChange.Advise(queryLifetime,
        pair =>
        {
          var (model, sourceFile) = pair;

          var basicTreeResult = new Signal<List<TreeNode>>();
          basicTreeResult.AdviseOnce(queryLifetime, result =>
          {
            // Nodes and navigation elements are projected from the same result list, so their
            // indexes correspond.
            var backendCodeStructureTreeNodes =
              new CodeStructureTreeNodesList(id, result.Select(n => n.Node).ToList());
            var navigationElements = result.Select(n => n.NavigationElement).ToList();
            
            IsCalculated = true;
            CodeStructureTree.Value =
              (new RiderCodeStructureBuildContext(backendCodeStructureTreeNodes, navigationElements), true);
            myQueryLifetimes.TerminateCurrent();
          });
          var builder = new BasicTreeBackgroundBuilder(queryLifetime, Locks, myIconHost, model, sourceFile, basicTreeResult);
          builder.DoStart();
        });

      buildBasicTree();
    }

    /// <summary>
    /// The basic tree model and the goto item list arrive separately; Compose passes both values to
    /// MergeTrees, so merging waits on the two inputs.
    /// </summary>
    private void BuildExtendedTree(Lifetime queryLifetime,
      Action buildBasicTree, [NotNull] RiderGotoClassMemberController controller,
      [CanBeNull] RdDocumentId? id, IExtendedFileStructureLanguage languageSupportProvider)
    {
      var basicTreeReady = new ViewableProperty<Pair<TreeModel, IPsiSourceFile>>();
      OnActiveTreeModelChange.Advise(queryLifetime, pair =>
      {
        myLogger.Trace($"Basic tree is ready");
        basicTreeReady.SetValue(pair);
      });
      var gotoTreeReady = new ViewableProperty<IList<JetPopupMenuItem>?>();
      basicTreeReady.Compose(queryLifetime, gotoTreeReady, (basicTree, gotoTree) =>
        MergeTrees(queryLifetime, basicTree, gotoTree, controller, id, languageSupportProvider));
      
      myLogger.Trace($"Started waiting on basic tree ready...");
      // The basic build starts first and the goto search is queued after it; either can finish
      // first.
      buildBasicTree();
      
      BuildGotoTree(queryLifetime, gotoTreeReady, controller);
    }


    /// <summary>
    /// Runs the background merge of basic model and goto items, then publishes the merged context
    /// as calculated and ends the query lifetime.
    /// </summary>
    private void MergeTrees(Lifetime queryLifetime, Pair<TreeModel, IPsiSourceFile> basicTree, [NotNull] IList<JetPopupMenuItem> gotoTree, [NotNull] RiderGotoClassMemberController controller, [CanBeNull] RdDocumentId? id, [NotNull] IExtendedFileStructureLanguage languageSupportProvider)
    {
      myLogger.Trace($"Started merging basic and GoTo trees...");
      var backgroundMergeResult = new Signal<RiderCodeStructureBuildContext>();
      var (model, sourceFile) = basicTree;

      var builder = new BackgroundCodeStructureTreeBuilder(queryLifetime, Locks, myIconHost, controller, backgroundMergeResult,
        model, sourceFile, gotoTree, id, languageSupportProvider);
      builder.DoStart();
      
      backgroundMergeResult.AdviseOnce(queryLifetime, tree =>
      {
        myLogger.Trace($"Finished merging basic and GoTo trees");
        IsCalculated = true;
        CodeStructureTree.Value = (tree, true);
        myQueryLifetimes.TerminateCurrent();
      });
    }


    /// <summary>
    /// Runs under a read lock on the dispatcher thread. It sets an empty filter and checks the
    /// model checkbox, then copies the items into gotoTreeReady each time IsReady becomes true
    /// within the lifetime.
    /// </summary>
    private void BuildGotoTree(Lifetime lifetime, [NotNull] IViewableProperty<IList<JetPopupMenuItem>?> gotoTreeReady, [NotNull] GotoByNameController controller)
    {
      Locks.ExecuteOrQueueReadLockEx("RiderCodeStructureBrowser.BuildGotoTree", () =>
      {
        this.Locks.Dispatcher.AssertAccess();

        var model = controller.Model;
        myLogger.Trace($"Started waiting on GoTo tree ready...");
        model.FilterText.Value = "";
        model.IsCheckBoxChecked.Value = true;
        model.IsReady.WhenTrue(lifetime, _ =>
        {
          var gotoResult = model.Items.ToList();
          myLogger.Trace($"GoTo tree is ready. Number of tree elements is {gotoResult.Count}.");
          gotoTreeReady.Value = gotoResult;
        });
      });
    }

    
    /// <summary>
    /// The goto model is bound to the query lifetime, so it ends together with the build that
    /// created it. The controller is created inside a compilation context cookie for the file's
    /// resolve context.
    /// </summary>
    [CanBeNull]
    private RiderGotoClassMemberController? CreateController(Lifetime lifetime)
    {
      var currentSourceFile = this.CurrentSourceFile;
      if (currentSourceFile == null)
      {
        myLogger.Warn($"Can't find source file from focused text control");
        return null;
      }

      var model = new GotoByNameModel(lifetime);
      using (var _ = CompilationContextCookie.GetOrCreate(currentSourceFile.ResolveContext))
      {
        return RiderGotoClassMemberController.Create(lifetime, model, myMainWindowPopupWindowContext,
          myExternalSourcesService, this.Solution, currentSourceFile);
      }
    }


    /// <summary>
    /// Every change map processed by the base marks the tree stale first.
    /// </summary>
    public override object? Execute(IChangeMap? changeMap)
    {
      IsCalculated = false;
      return base.Execute(changeMap);
    }
  }

  /// <summary>
  /// Published tree state: flat node list plus navigation elements. The parameterless constructor
  /// yields empty lists.
  /// </summary>
  internal class RiderCodeStructureBuildContext
  {
    [NotNull]
    public readonly IList<IFileStructureElement> NavigationElements;

    [NotNull]
    public readonly CodeStructureTreeNodesList Nodes;

    public RiderCodeStructureBuildContext()
    {
      NavigationElements = EmptyList<IFileStructureElement>.Instance;
      Nodes = new CodeStructureTreeNodesList(nodes: new List<CodeStructureTreeNode>());
    }

    public RiderCodeStructureBuildContext([NotNull] CodeStructureTreeNodesList nodes, [NotNull] IList<IFileStructureElement> navigationElements)
    {
      Nodes = nodes;
      NavigationElements = navigationElements;
    }
  }


  /// <summary>
  /// One item of a basic-tree build result; BuildBasicTree splits these into the node list and the
  /// navigation element list.
  /// </summary>
  struct TreeNode
  {
    [NotNull]
    public CodeStructureTreeNode Node { get; }
    [CanBeNull]
    public IDeclaredElement DeclaredElement { get; }
    [NotNull]
    public IFileStructureElement NavigationElement { get; }


    public TreeNode([NotNull] CodeStructureTreeNode node, [CanBeNull] IDeclaredElement declaredElement, [NotNull] IFileStructureElement navigationElement)
    {
      Node = node;
      DeclaredElement = declaredElement;
      NavigationElement = navigationElement;
    }
  }
}
