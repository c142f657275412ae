/*
 * Turns data constants sent from the frontend into data rules for the backend data context.
 * GetDataRules picks rules by the constant's runtime type. A focused-workspace constant gives the
 * workspace id and the selected coverage tree nodes. A Unity constant gives its extra arguments. A
 * covering-tests constant gives all tests and selected tests, resolved against the solution's unit
 * test sessions. Selected nodes come from the dotCover model, reached through the current solution
 * of the injected solution manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup;
using JetBrains.dotCover.Interactive.Core.CoverageTree;
using JetBrains.dotCover.Interactive.Core.Workspaces;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Backend.Rd.DataContext;
using JetBrains.Rider.Model;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.RiderPlugin.Backend.FrontendDataContext
{
  [ShellComponent]
  internal class RiderFrontendDataRuleProvider : IRdDataRuleProvider
  {
    [NotNull] private readonly RiderSolutionManager mySolutionOwner;

    public RiderFrontendDataRuleProvider([NotNull] RiderSolutionManager solutionOwner) =>
      mySolutionOwner = solutionOwner;

    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      switch (constant)
      {
        case RdDotCoverFocusedWorkspaceDataConstant focusedWorkspaceIdConstant:
          // The selected nodes are supplied as a function of the data context rather than as a
          // fixed value, unlike the workspace id.
          return DataRules
            .AddRule("FocusedWorkspaceId", WorkspaceDataConstants.FocusedWorkspaceId,
              new WorkspaceId(focusedWorkspaceIdConstant.WorkspaceId))
            .AddRule("CoverageTreeSelectedNodes", CoverageTreeDataConstant.SELECTED_NODES,
              _ => GetSelectedCoverageTreeNodes(focusedWorkspaceIdConstant.WorkspaceId));
        case RdDotCoverUnityDataConstant dataConstant:
          return DataRules.AddRule(
            "UnityExtraArguments",
            RiderDataConstants.UnityExtraArguments,
            dataConstant.UnityExtraArguments);
        case RdDotCoverCoveringTestsPopupDataConstant coveringTestsPopupDataConstant:
          return DataRules
            .AddRule("CoveringTestsPopup.AllTests", CoveringTestsPopupDataConstants.All_TESTS,
              dc => GetCoveringTests(dc, coveringTestsPopupDataConstant.AllTests, false))
            .AddRule("CoveringTestsPopup.SelectedTests", CoveringTestsPopupDataConstants.SELECTED_TESTS,
              dc => GetCoveringTests(dc, coveringTestsPopupDataConstant.SelectedTests, true));
        // Any other constant type contributes no rules.
        default:
          return EmptyList<IDataRule>.Instance;
      }
    }

    private IEnumerable<CoverageNodeId> GetSelectedCoverageTreeNodes(string workspaceId)
    {
      // Every step is null-conditional, so a missing model, unknown workspace id, absent snapshot
      // or unset selection all end as null here.
      var selectedIds = TryGetDotCoverModel()
        ?.Workspaces.GetValueSafe(workspaceId)?.Snapshot.Maybe.ValueOrDefault
        ?.CoverageTree.SelectedNodes.Maybe.ValueOrDefault;
      // Each id is cast to int to build a node id; a null selection yields an empty sequence
      // rather than null.
      return
        selectedIds?.Select(id => new CoverageNodeId((int)id)) ?? EmptyList<CoverageNodeId>.Instance;
    }

    /// <summary>
    /// Groups the frontend test ids by session id and builds one pair per existing session, holding
    /// a criterion over every id in that group. Element objects are looked up only when
    /// explicitTests is true; otherwise the pair carries an empty array. Returns null when there is
    /// no solution or no unit test element repository.
    /// </summary>
    private static IEnumerable<Pair<IUnitTestSession, UnitTestElements>> GetCoveringTests(IDataContext context,
      IEnumerable<RdDotCoverCoveringTestId> frontendTestIds, bool explicitTests)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);

      var repo = solution?.TryGetComponent<IUnitTestElementRepository>();
      if (repo == null)
        return null;

      var sessionRepository = solution.NotNull().GetComponent<IUnitTestSessionRepository>();
      var result = new List<Pair<IUnitTestSession, UnitTestElements>>();
      foreach (var (sessionId, testIds) in frontendTestIds.GroupBy(id => id.SessionId))
      {
        var session = sessionRepository.GetById(sessionId);
        // Unknown sessions are skipped, so the result can have fewer pairs than there are distinct
        // session ids.
        if (session == null)
          continue;

        var allIds = testIds.Select(id => (Int32<IUnitTestElement>)id.ElementId).ToArray();
        // Ids the repository can't resolve drop out of the element array but stay in the
        // criterion; for ids 1 and 2 with 2 unknown, the criterion covers both and the array holds
        // one element.
        var selectedTestElements = explicitTests ? allIds.SelectNotNull(id => repo.GetBy(id)).ToArray()
          : EmptyArray<IUnitTestElement>.Instance;
        result.Add(
          Pair.Of(session,
            new UnitTestElements(TestElementCriterion.From(allIds),
              selectedTestElements)));
      }

      return result;
    }

    /// <summary>
    /// Null when there is no current solution or any later step in the chain yields null.
    /// </summary>
    [CanBeNull]
    private DotCoverModel TryGetDotCoverModel() => mySolutionOwner.CurrentSolution?.
      TryGetComponent<SolutionModel>()?.TryGetCurrentSolution()?.GetDotCoverModel();
  }
}
