/*
 * Connects the dotCover coverage indicator in the Rider protocol model to the backend view model,
 * in both directions. The frontend's Visible property drives the view model's Enable, and a click
 * asks the view model to show issues. The view model's summary control and indicator info flow
 * back into the model. Null values from the view model are replaced before they cross the
 * protocol: the summary becomes a placeholder label, and the info becomes an uncovered indicator
 * with an empty tooltip.
 */
#nullable enable

using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.RiderPlugin.Backend.CoverageIndicator.ViewModel.Interface;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using static JetBrains.Platform.RdFramework.Util.PropertyBridgeEx;

namespace JetBrains.dotCover.RiderPlugin.Backend.CoverageIndicator
{
  [SolutionComponent]
  public class RiderCoverageIndicatorHost
  {
    /// <summary>
    /// Shown as the summary label while the view model has no summary control, for example before
    /// it is enabled or after it is disabled.
    /// </summary>
    private const string DefaultHeader = "Loading...";

    public RiderCoverageIndicatorHost(Lifetime lifetime,
      [NotNull] SolutionModel solutionModel, [NotNull] ICoverageIndicatorViewModel viewModel)
    {
      var host = solutionModel.GetCurrentSolution().GetDotCoverModel().CoverageIndicatorHost;

      host.Visible.FlowInto(lifetime, viewModel.Enable);
      host.Click.Advise(lifetime, _ => viewModel.ShowIssues());

      viewModel.SummaryInfo.FlowInto(lifetime, host.SummaryViewModel, control => control ?? DefaultHeader.GetBeLabel());
      viewModel.IndicatorInfo.FlowInto(lifetime, host.IndicatorInfo, info => info == null ? RdDotCoverCoverageCenterIndicatorInfoExtension.Empty() : info.ToRd());
    }
  }

  internal static class RdDotCoverCoverageCenterIndicatorInfoExtension
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RdDotCoverCoverageIndicatorInfo ToRd(this IndicatorInfo indicatorInfo)
    {
      return new RdDotCoverCoverageIndicatorInfo(indicatorInfo.CoveragePercent.ToRd(), indicatorInfo.Failed,
        indicatorInfo.ContinuousTestingOn, indicatorInfo.Tooltip.ToModelRichTextBlock());
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RdDotCoverCoverageIndicatorInfo Empty()
    {
      return new RdDotCoverCoverageIndicatorInfo(
        RdDotCoverCoverageIndicatorStateType.Uncover, false, false, ourEmpty.ToModelRichTextBlock());
    }

    /// <summary>
    /// Maps a percentage to one of three states by exact match only: 0 gives Uncover, 100 gives
    /// HighCover, and any other value gives MediumCover. That includes 42 and out-of-range values
    /// such as -1 or 150.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RdDotCoverCoverageIndicatorStateType ToRd(this int coveragePercent)
    {
      switch (coveragePercent)
      {
        case 0:
          return RdDotCoverCoverageIndicatorStateType.Uncover;
        case 100:
          return RdDotCoverCoverageIndicatorStateType.HighCover;
        default:
          return RdDotCoverCoverageIndicatorStateType.MediumCover;
      }
    }

    private static readonly RichTextBlock ourEmpty = new RichTextBlock("");
  }
}
