using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.UI.Application.PopupWindowManager;
using JetBrains.Application.UI.ActionsRevised;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.Tooltips;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.CallbackStrategy;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.ExecutionHosting;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExecution;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Navigation.Settings;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Features.Altering;
using JetBrains.MelbeTra.Features.Inspections;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Services;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Application.Env;
using JetBrains.Util.Text;
using JetBrains.MelbeTra.Features.Navigation.Features.ShowUsages;
using JetBrains.MelbeTra.Features.Navigation.Features.ShowUsages.ContextNavigation;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.RdBackend.Common.Features.Settings;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
  /// <summary>
  /// Differs from the default host only in suppressing the immediate-result tooltip for show-usages
  /// searches.
  /// </summary>
  [SolutionComponent]
  public class RiderNavigationExecutionHost : DefaultNavigationExecutionHost
  {
    public RiderNavigationExecutionHost([NotNull] ISolution solution, [NotNull] ITooltipManager tooltipManager,
      [NotNull] NavigationSettings settings, [NotNull] JetPopupMenus jetPopupMenus,
      [NotNull] IMainWindowPopupWindowContext mainWindowPopupWindowContext)
      : base(solution, tooltipManager, settings, jetPopupMenus, mainWindowPopupWindowContext)
    {
    }

    // Override this method to block tooltips for user defined fast search result types
    // Currently this is used to prevent the tooltip for resource usages, and show a nicer popup instead
    protected override void ShowTooltipFromImmediateResult(IDataContext context,
      ISearchResultPresenter searchResultPresenter, SearchRequest request, IOccurrence occurrence)
    {
      // Bit of a hack - we need to block the tooltip in the initial request that can return immediately for a fast
      // search result. If we detect this, we can show the popup, rather than the tooltip.
      if (searchResultPresenter is ShowUsagesProvider &&
          Shell.Instance.GetComponent<IdeaRegistry>().GetBoolean("rider.goto.usages.popup"))
      {
        // Returning early skips the base tooltip entirely; the registry flag must be on, otherwise
        // the usual tooltip is kept.
        return;
      }
      base.ShowTooltipFromImmediateResult(context, searchResultPresenter, request, occurrence);
    }
  }
}
