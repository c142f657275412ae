// Stand-in for the vendor platform's DefaultNavigationExecutionHost: a search whose only result was
// found at once navigates there (with a tooltip that says so), when the settings say so; those found
// in the background go to the solution's browser of results.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.Tooltips;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Navigation.Settings;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.UsageView;
using JetBrains.ProjectModel;
using System.Collections.Generic;
using System.Linq;
using System;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ExecutionHosting
{
  public class DefaultNavigationExecutionHost : INavigationExecutionHost
  {
    private readonly ISolution mySolution;
    private readonly ITooltipManager myTooltipManager;
    private readonly NavigationSettings mySettings;
    private readonly IMainWindowPopupWindowContext myPopupWindowContext;

    public DefaultNavigationExecutionHost(ISolution solution, ITooltipManager tooltipManager, NavigationSettings settings,
      JetPopupMenus jetPopupMenus, IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      mySolution = solution;
      myTooltipManager = tooltipManager;
      mySettings = settings;
      myPopupWindowContext = mainWindowPopupWindowContext;
    }

    public bool ProcessImmediateResult(IDataContext context, ICollection<IOccurrence> occurrences, ISearchResultPresenter presenter, SearchRequest request, Action beforeProcessing)
    {
      beforeProcessing?.Invoke();
      if (occurrences.Count != 1 || !mySettings.GotoSingleUsageImmediately) return false;
      var occurrence = occurrences.First();
      ShowTooltipFromImmediateResult(context, presenter, request, occurrence);
      return occurrence.Navigate(mySolution, myPopupWindowContext.Source, true);
    }

    public IAsyncOccurrenceBridge CreateAsyncDescriptorBridge(LifetimeDefinition searchLifetime, IDataContext context, string title,
      OccurrencePresentationOptions options, Func<SearchDescriptor> createDescriptor) =>
      new AsyncOccurrenceBridge(searchLifetime, mySolution.GetComponent<IFindResultsBrowser>(), createDescriptor);

    protected virtual void ShowTooltipFromImmediateResult(IDataContext context, ISearchResultPresenter searchResultPresenter, SearchRequest request, IOccurrence occurrence) =>
      myTooltipManager.Show($"{request.Title}: the only result", myPopupWindowContext.Source);
  }
}
