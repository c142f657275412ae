/*
 * Lists the coverage indicator states and defines the view model behind the indicator. The view
 * model exposes enablement, the current state, a tooltip and an optional custom header control. It
 * also offers a ShowIssues action that returns a bool.
 */
using JetBrains.Application.UI.Components;
using JetBrains.DataFlow;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.ViewModel.Interface    
{
  public enum CoverageIndicatorState
  {
    Normal,
    Success,
    Failed,
    InProgressNormal,
    InProgressSuccess,
    InProgressFailed
  }

  public interface ICoverageIndicatorViewModel
  {
    IProperty<bool> Enable { get; }
    IProperty<CoverageIndicatorState> State { get; }
    IProperty<RichTextBlock> Tooltip { get; }
    IProperty<bool> UseCustomHeader { get; }
    IProperty<BeControl> CustomHeader { get; }
    bool ShowIssues();
  }
}
