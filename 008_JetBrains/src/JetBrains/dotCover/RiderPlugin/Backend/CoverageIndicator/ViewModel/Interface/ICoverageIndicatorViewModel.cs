#nullable enable

using JetBrains.DataFlow;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.dotCover.RiderPlugin.Backend.CoverageIndicator.ViewModel.Interface
{
  /// <summary>
  /// The coverage indicator while the IDE shows it: its state and the summary control under it.
  /// </summary>
  public interface ICoverageIndicatorViewModel
  {
    IProperty<bool> Enable { get; }
    IProperty<IndicatorInfo?> IndicatorInfo { get; }
    IProperty<BeControl?> SummaryInfo { get; }

    /// <summary>Shows the next build error, or else the next failed test; whether there was one.</summary>
    bool ShowIssues();
  }
}
