/*
 * Answers frontend data requests for unit test constants by mapping them to backend tree and
 * session objects. GetDataRules ignores any constant that is not a unit test constant. Otherwise
 * it returns four lazy rules whose getters look up the current solution at evaluation time. A
 * SessionId of Guid.Empty selects the explorer window's descriptor. Any other id selects that
 * session's descriptor from the session conductor. Every lookup returns null or an empty list when
 * the solution or component is absent, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Features.UnitTesting.Sessions;
using JetBrains.Rider.Model;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.TreeBrowser;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Common;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  // Callable backend datarule provider. Used to call retrieve data from the current UnitTest session.
  // Does not work when there is no session. In that case use RiderSolutionOwningSessionDataProvider
  [ShellComponent]
  public class RiderUnitTestDataRuleProvider : IRdDataRuleProvider
  {
    [NotNull]
    private readonly RiderSolutionManager mySolutionOwner;

    public RiderUnitTestDataRuleProvider([NotNull] RiderSolutionManager solutionOwner)
    {
      mySolutionOwner = solutionOwner;
    }

    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      var utConstant = constant as RdUnitTestConstant;
      // Non-unit-test constants get no rules, leaving them to other providers.
      if (utConstant == null)
        return EmptyList<IDataRule>.Instance;

      // Each rule captures the constant but resolves the solution only when its getter runs, so
      // the rules stay valid if the solution changes later.
      return new IDataRule[]
      {
        new DataRule<ITreeViewController>(
          "UnitTestFrontendToTreeModelDescriptor",
          TreeModelBrowser.TREE_MODEL_DESCRIPTOR, _ => GetTreeModelDescriptor(utConstant)),

        new DataRule<IList<TreeModelNode>>(
          "UnitTestFrontendToTreeModelNodes",
          TreeModelBrowser.TREE_MODEL_NODES, _ => GetTreeModelNodes(utConstant)),

        // Required for RunUnitTestSolutionRunnableConsumer and similar
        new DataRule<IUnitTestSession>(
          "UnitTestFrontendToContextSession",
          UnitTestDataConstants.Session.IN_CONTEXT, _ => GetContextSession()),

        // Required for GotoCurrentFileLocationDataRule
        new DataRule<IUnitTestTreeViewModel>(
          "UnitTestFrontendToTree",
          UnitTestDataConstants.TREE, _ => GetTreeModelDescriptor(utConstant))
      };
    }

    private IList<TreeModelNode> GetTreeModelNodes(RdUnitTestConstant utConstant)
    {
      var descriptor = GetTreeModelDescriptor(utConstant);
      if (descriptor == null)
        return EmptyList<TreeModelNode>.Instance;
      // Null selected nodes are dropped and the result is copied into a new list.
      return descriptor.SelectedNodes.Value.Cast<TreeModelNode>().SelectNotNull(x => x).ToList();
    }

    [CanBeNull]
    private UnitTestDescriptorBase GetTreeModelDescriptor([NotNull] RdUnitTestConstant utConstant)
    {
      var solution = mySolutionOwner.CurrentSolution;
      if (solution == null)
        return null;

      var sessionId = utConstant.SessionId;
      // An empty id stands for the unit test explorer itself rather than a session.
      if (sessionId == Guid.Empty)
        return solution.TryGetComponent<RiderUnitTestExplorerWindowService>()?.Explorer;

      var sessionConductor = solution.TryGetComponent<RiderUnitTestSessionConductor>();
      if (sessionConductor == null)
        return null;
      // The cast yields null when the session is missing or not a Rider session descriptor.
      return sessionConductor.GetSession(sessionId) as RiderUnitTestSessionDescriptor;
    }

    private IUnitTestSession GetContextSession()
    {
      var solution = mySolutionOwner.CurrentSolution;
      if (solution == null)
        return null;

      var sessionConductor = solution.TryGetComponent<RiderUnitTestSessionConductor>();
      if (sessionConductor == null)
        return null;

      // This ignores the constant's session id and always uses the conductor's active session,
      // which may be null.
      return sessionConductor.ActiveSession.Value?.Session;
    }
  }
}
