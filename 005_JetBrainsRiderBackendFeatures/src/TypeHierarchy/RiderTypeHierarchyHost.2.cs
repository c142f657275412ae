/*
 * Tracks type hierarchy sessions shared with the frontend model. Each request gets a process-wide
 * id and a tree that is built inside a non-cancelable single-threaded UI task. The tree is stored
 * both in a local dictionary and in the protocol's Sessions map. When a session leaves that map,
 * the tree is terminated. Data requests about a selected item in a known session are answered with
 * its tree node and, when possible, a document view.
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
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
    [SolutionComponent]
    public class RiderTypeHierarchyHost
    {
        /// <summary>
        /// Static, so ids stay distinct across every host instance in the process.
        /// </summary>
        private static int ourHierarchySessionCounter;

        private readonly ISolution mySolution;
        
        private readonly TypeHierarchyModel myTypeHierarchyModel;

        private readonly ILogger myLogger;
        private readonly UITaskExecutor myExecutor;
        private readonly PsiIconManager myPsiIconManager;
        private readonly IconHost myIconHost;
        private readonly IActitivityTimeTrackerFactory myActivityTimeTrackerFactory;
        private readonly IShellLocks myShellLocks;
        /// <summary>
        /// Filled inside the loading task and keyed to each tree's lifetime; read by the Sessions
        /// view callback and by GetDataRules.
        /// </summary>
        private readonly Dictionary<int, RiderTypeHierarchyTree> mySessions = new Dictionary<int, RiderTypeHierarchyTree>();

        public RiderTypeHierarchyHost(Lifetime lifetime,
            SolutionModel solutionModel,
            ISolution solution,
            RiderTypeHierarchyDataRuleProvider typeHierarchyDataRuleProvider,
            ILogger logger, 
            UITaskExecutor executor, 
            PsiIconManager psiIconManager, 
            IconHost iconHost, 
            IActitivityTimeTrackerFactory activityTimeTrackerFactory,
            IShellLocks shellLocks)
        {
            mySolution = solution;
            myLogger = logger;
            myExecutor = executor;
            myPsiIconManager = psiIconManager;
            myIconHost = iconHost;
            myActivityTimeTrackerFactory = activityTimeTrackerFactory;
            myShellLocks = shellLocks;
            
            myTypeHierarchyModel = solutionModel.GetCurrentSolution().GetTypeHierarchyModel();

            // The callback runs for each session added to the model map. Its lifetime ends when
            // the entry is removed or the host lifetime ends, and that ends the tree. The lookup
            // throws unless mySessions already holds the id.
            myTypeHierarchyModel.Sessions.View(lifetime, (lt, sessionId, tree) =>
            {
                lt.AddAction(mySessions[sessionId].Terminate);
            });
           
            typeHierarchyDataRuleProvider.RegisterHost(lifetime, this);
        }

        public void AddHierarchySession(HierarchyDescriptorBase descriptor)
        {
            // The increment is atomic, so concurrent requests never share an id; the first id is
            // 1.
            var sessionId = Interlocked.Increment(ref ourHierarchySessionCounter);
            
            myLogger.Verbose($"Set grouping for {sessionId}");
            // Picks the first grouping before the tree exists, so Groupings must not be empty.
            descriptor.SetGrouping(descriptor.Groupings[0]);

            myExecutor.SingleThreaded.ExecuteTask(Strings.LoadingTypeHierarchy_Text, TaskCancelable.No, indicator =>
            {
                // Two units of work, one for creating and registering the tree and one for
                // building its view.
                indicator.Start(2);
                myLogger.Verbose($"Create tree {sessionId}");
                var tree = new RiderTypeHierarchyTree(mySolution, myPsiIconManager, myIconHost, myActivityTimeTrackerFactory, myShellLocks, descriptor);
                // Must come before the model Add below, because the Sessions view callback indexes
                // mySessions with this id.
                mySessions.Add(tree.Lifetime, sessionId, tree);
                myTypeHierarchyModel.Sessions.Add(sessionId, tree.ProtocolTree);
                indicator.Advance(1);

                myLogger.Verbose($"Build and attach view {sessionId}");
                // Uses the first supported view style, which must exist.
                tree.BuildAndAttachView(descriptor.SupportedViewStyles().First());
                indicator.Advance(1);
                
                indicator.Stop();
            });
        }

        [CanBeNull]
        public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
        {
            // Yields nothing for other constants or for ids with no live session.
            if (!(constant is RdTypeHierarchyTreeSelectedItemConstant selectedNode && mySessions.TryGetValue(selectedNode.SessionId, out var tree)))
                yield break;
            
            TreeModelNode? node = null;
            IDocument? document = null;
            // Both values are read under the read lock, but they are yielded only after the lock
            // is released, so the consumer of this iterator does not hold the lock.
            using (ReadLockCookie.Create())
            {
                node = tree.GetViewNode(selectedNode.ViewStyle, selectedNode.ItemId);
                // The document is set only when the node's value is an occurrence whose declared
                // element has exactly one source file.
                document = (node?.DataValue as IOccurrence)?.GetDeclaredElement()?.GetSourceFiles().SingleItem?.Document;
            }

            if (node != null)
            {
                // The node and document rules are independent, so a request can get neither, one,
                // or both.
                yield return new DataRule<IList<TreeModelNode>>("TypeHierarchyHostSelectedTreeNode", TreeModelBrowser.TREE_MODEL_NODES, new[] { node });
            } 
            
            if (document != null)
            {
                var documentView = new PsiDocumentView(document, mySolution);
                yield return new DataRule<PsiDocumentView>("TypeHierarchyHostPsiDocumentView", PsiDataConstants.PSI_DOCUMENT_VIEW, documentView);
            }
        }
    }
}
