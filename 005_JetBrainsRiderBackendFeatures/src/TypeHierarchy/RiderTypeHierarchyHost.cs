/*
 * Keeps the backend side of type hierarchy sessions shown in the client. Each session gets a tree
 * that is built on a UI task and registered under one integer id in both a local dictionary and
 * the protocol model's Sessions map. Removing that id from the protocol map terminates the
 * matching local tree. A ShowOnDiagram signal looks the session up to build a dependency diagram.
 * Data rules expose the selected node and its source document to client actions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Progress;
using JetBrains.Application.UI.TreeBrowser;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.RdProtocol;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Feature.Services.DataContext;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.SingleSource;
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  [SolutionComponent]
  public class RiderTypeHierarchyHost
  {
    /// <summary>
    /// Static, so ids stay unique across every instance of this component; it is incremented
    /// atomically, and the first session gets id 1.
    /// </summary>
    private static int ourHierarchySessionCounter;
    private readonly ISolution mySolution;
    private readonly TypeHierarchyModel myTypeHierarchyModel;
    /// <summary>
    /// Keyed by the same id as the protocol Sessions map; read by the view callback, GetDataRules
    /// and ShowOnDiagram.
    /// </summary>
    private readonly Dictionary<int, RiderTypeHierarchyTree> mySessions = new Dictionary<int, RiderTypeHierarchyTree>();
    private readonly ILogger myLogger;
    private readonly UITaskExecutor myExecutor;
    private readonly PsiIconManager myPsiIconManager;
    private readonly IconHost myIconHost;
    private readonly IActitivityTimeTrackerFactory myActivityTimeTrackerFactory;
    private readonly IShellLocks myShellLocks;
    private readonly RiderTypeDependencyDiagramProvider myTypeDependencyDiagramProvider;

    public RiderTypeHierarchyHost(Lifetime lifetime, SolutionModel solutionModel, ISolution solution,
      RiderTypeHierarchyDataRuleProvider typeHierarchyDataRuleProvider, ILogger logger, UITaskExecutor executor,
      PsiIconManager psiIconManager, IconHost iconHost, IActitivityTimeTrackerFactory activityTimeTrackerFactory,
      IShellLocks shellLocks, RiderTypeDependencyDiagramProvider typeDependencyDiagramProvider)
    {
      mySolution = solution;
      myLogger = logger;
      myExecutor = executor;
      myPsiIconManager = psiIconManager;
      myIconHost = iconHost;
      myActivityTimeTrackerFactory = activityTimeTrackerFactory;
      myShellLocks = shellLocks;
      myTypeDependencyDiagramProvider = typeDependencyDiagramProvider;

      myTypeHierarchyModel = solutionModel.GetCurrentSolution().GetTypeHierarchyModel();
      // When an id leaves the protocol map, or the component lifetime ends, the local tree for
      // that id is terminated.
      myTypeHierarchyModel.Sessions.View(lifetime, (lt, sessionId, tree) =>
        lt.AddAction(() => mySessions[sessionId].Terminate()));
      myTypeHierarchyModel.ShowOnDiagram.Advise(lifetime, ShowOnDiagram);
      typeHierarchyDataRuleProvider.RegisterHost(lifetime, this);
    }

    public void AddHierarchySession(HierarchyDescriptorBase descriptor)
    {
      var sessionId = Interlocked.Increment(ref ourHierarchySessionCounter);

      myLogger.Verbose($"Set grouping for {sessionId}");
      // Starts every session with the descriptor's first grouping, so a descriptor needs at least
      // one grouping.
      descriptor.SetGrouping(descriptor.Groupings[0]);

      myExecutor.SingleThreaded.ExecuteTask(@Strings.LoadingTypeHierarchy_Text, TaskCancelable.Yes, indicator =>
      {
        // Two units of progress: creating the tree, then building its view.
        indicator.Start(2);
        myLogger.Verbose($"Create tree {sessionId}");
        var tree = new RiderTypeHierarchyTree(mySolution, myPsiIconManager, myIconHost, myActivityTimeTrackerFactory, myShellLocks, descriptor);
        // Tied to the tree's lifetime so the entry goes away with it; it is added before the
        // protocol entry so the Sessions view callback can always find it locally.
        mySessions.Add(tree.Lifetime, sessionId, tree);
        myTypeHierarchyModel.Sessions.Add(sessionId, tree.ProtocolTree);

        indicator.Advance(1);

        myLogger.Verbose($"Build and attach view {sessionId}");
        // Always opens the first view style the descriptor supports.
        tree.BuildAndAttachView(descriptor.SupportedViewStyles().First());

        indicator.Advance(1);
        indicator.Stop();
      });
    }

    [CanBeNull]
    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      // Anything other than a selected-item constant for a known session yields an empty sequence.
      if (!(constant is RdTypeHierarchyTreeSelectedItemConstant selectedItem) ||
          !mySessions.TryGetValue(selectedItem.SessionId, out var hierarchyTree))
      {
        yield break;
      }

      TreeModelNode selectedNode;
      IDocument document;
      // The tree and PSI lookups below run under a read lock; the rules themselves are yielded
      // after it is released.
      using (ReadLockCookie.Create())
      {
        selectedNode = hierarchyTree.GetViewNode(selectedItem.ViewStyle, selectedItem.ItemId);
        // A document is found only when the selected node holds an occurrence whose declared
        // element has exactly one source file.
        document = (selectedNode?.DataValue as IOccurrence)?.GetDeclaredElement()?.GetSourceFiles().SingleItem?.Document;
      }

      // Each rule is produced independently, so a node without a document still yields the
      // tree-node rule.
      if (selectedNode != null)
        yield return new DataRule<IList<TreeModelNode>>("TypeHierarchyHostSelectedTreeNode",
          TreeModelBrowser.TREE_MODEL_NODES, new[] { selectedNode });

      if (document != null)
      {
        var documentView = new PsiDocumentView(document, mySolution);
        yield return new DataRule<PsiDocumentView>("TypeHierarchyHostPsiDocumentView",
          PsiDataConstants.PSI_DOCUMENT_VIEW, documentView);
      }
    }

    private void ShowOnDiagram(int sessionId)
    {
      // Descriptors that cannot show on a diagram are silently ignored.
      if (mySessions[sessionId].TreeDescriptor is ICanShowOnDiagramDescriptor supportingDependencyDiagrams)
        myTypeDependencyDiagramProvider.BuildTypeDependencyDiagram(supportingDependencyDiagrams,
          RdDiagramCreationSource.TYPE_HIERARCHY);
    }
  }
}
