/*
 * Snapshot feature presenter that also reports whether it presents solution coverage.
 */
using JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Presenter.Interface
{
  public interface ISolutionCoverageSnapshotFeaturePresenter : IFeaturePresenter
  {
    bool IsSolutionCoverage { get; }
  }
}
