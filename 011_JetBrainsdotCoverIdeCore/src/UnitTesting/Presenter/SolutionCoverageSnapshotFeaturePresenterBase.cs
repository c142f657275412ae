/*
 * Base for solution-coverage snapshot presenters that reports, via the injected workspace context,
 * whether the current workspace is a solution-coverage one.
 */
using JetBrains.Application.UI.UIAutomation;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Presenter.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Presenter;

public abstract class SolutionCoverageSnapshotFeaturePresenterBase(IWorkspaceContext workspaceContext)
  : AAutomation,
    ISolutionCoverageSnapshotFeaturePresenter
{
  /// <summary>
  /// Recomputed on every read rather than cached at construction.
  /// </summary>
  public bool IsSolutionCoverage => workspaceContext.IsSolutionCoverageWorkspace();
}
