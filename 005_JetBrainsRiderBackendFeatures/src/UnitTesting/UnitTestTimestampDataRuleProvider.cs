/*
 * Supplies data rules that let an action tied to a unit test timestamp model reach the tree it
 * came from. Only UnitTestTimestampModel produces rules. Each rule resolves its value through the
 * model's session id: an empty GUID means the unit test explorer, and any other id means that
 * session's descriptor. The rules provide the tree descriptor, its selected nodes, the tree, and
 * the active session. Each lookup runs when its rule's lambda is invoked, not when the rules are
 * built.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.TreeBrowser;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Actions.DataRules.Providers;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Common;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.Rider.Backend.Features.UnitTesting.Sessions;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [SolutionComponent]
  public class UnitTestTimestampDataRuleProvider : RiderBackendActionTimestampDataRuleProvider
  {
    [NotNull] private readonly ISolution mySolution;

    public UnitTestTimestampDataRuleProvider([NotNull] ISolution solution)
    {
      mySolution = solution;
    }

    public IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel)
    {
      // Any other timestamp model contributes no rules.
      if (!(timestampModel is UnitTestTimestampModel utConstant))
        return EmptyList<IDataRule>.Instance;

      // The descriptor and tree rules both resolve through GetTreeModelDescriptor. The session
      // rule ignores the model and uses whichever session is active.
      return new IDataRule[]
      {
        new DataRule<ITreeViewController>("UnitTestFrontendToTreeModelDescriptor",
          TreeModelBrowser.TREE_MODEL_DESCRIPTOR,
          _ => GetTreeModelDescriptor(utConstant)),
        new DataRule<IList<TreeModelNode>>("UnitTestFrontendToTreeModelNodes", TreeModelBrowser.TREE_MODEL_NODES,
          _ => GetTreeModelNodes(utConstant)),
        new DataRule<IUnitTestSession>("UnitTestFrontendToContextSession", UnitTestDataConstants.Session.IN_CONTEXT,
          _ => GetContextSession()),
        new DataRule<IUnitTestTreeViewModel>("UnitTestFrontendToTree", UnitTestDataConstants.TREE,
          _ => GetTreeModelDescriptor(utConstant))
      };
    }

    /// <summary>
    /// Returns an empty list when no descriptor resolves; otherwise it casts the selected nodes,
    /// drops null entries and copies them into a new list.
    /// </summary>
    private IList<TreeModelNode> GetTreeModelNodes([NotNull] UnitTestTimestampModel utTimestampModel)
    {
      var treeDescriptor = GetTreeModelDescriptor(utTimestampModel);
      if (treeDescriptor == null)
        return EmptyList<TreeModelNode>.Instance;

      return treeDescriptor.SelectedNodes.Value.Cast<TreeModelNode>()
        .SelectNotNull(x => x).ToList();
    }

    [CanBeNull]
    private UnitTestDescriptorBase GetTreeModelDescriptor([NotNull] UnitTestTimestampModel utTimestampModel)
    {
      var sessionId = utTimestampModel.SessionId;
      // Guid.Empty selects the explorer window's descriptor; the result is null if that service is
      // not present.
      if (sessionId == System.Guid.Empty)
        return mySolution.TryGetComponent<RiderUnitTestExplorerWindowService>()?.Explorer;

      // The result is null if the conductor is missing, the id matches no session, or the session
      // is not a RiderUnitTestSessionDescriptor.
      return mySolution.TryGetComponent<RiderUnitTestSessionConductor>()?.GetSession(sessionId) as
        RiderUnitTestSessionDescriptor;
    }

    private IUnitTestSession GetContextSession()
    {
      // Returns null when there is no conductor or no active session.
      return mySolution.TryGetComponent<RiderUnitTestSessionConductor>()?.ActiveSession.Value?.Session;
    }
  }
}
