/*
 * Presenter contract for choosing the solution-coverage statistics type. It exposes whether the
 * choice is available, the bindable list of all types, and the selected type. It also exposes a
 * flag raised when tests without coverage information are found.
 */
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Presenter.Interface
{
  public interface ISolutionCoverageStatisticsTypeFeaturePresenter : ISolutionCoverageSnapshotFeaturePresenter
  {
    /// <summary>
    /// Indicates whether solution coverage can be selected by the user
    /// </summary>
    IProperty<bool> IsAvailable { get; }

    IBindableCollection<SolutionCoverageStatisticsType> AllStatisticsTypes { get; }

    IProperty<SolutionCoverageStatisticsType> SelectedStatisticsType { get; }

    IProperty<bool> TestsWithMissingCoverageInfoFound { get; }
  }
}
