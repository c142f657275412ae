/*
 * Creates the Goto Usages result view as a popup. CreateView wraps a RiderFindResultUsagesView in
 * an AsyncSearchResultViewController bound to the given lifetime. GetMode builds the popup mode
 * from two things: the id of the text control the popup relates to, and the popup window context
 * source taken from the data context.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.DataContext;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Features.Navigation.PopupMenu;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;

// MelbeTra disable once CheckNamespace

namespace JetBrains.Rider.Backend.Features.Usages
{
  /// <summary>
  /// Normal "Goto Usages" handler
  /// </summary>
  public class RiderGotoUsagesViewFactory : RiderViewFactory
  {
    public RiderGotoUsagesViewFactory(SearchRequest request,
      INavigationExecutionHost host,
      ISearchResultPresenter presenter) :
      base(request, host, presenter)
    {
    }

    public override IAsyncFindResultView CreateView(IDataContext context, Lifetime lifetime,
      IAsyncSearchResult asyncResult)
    {
      // The controller's lifetime is the caller's lifetime. It is switched to the view before
      // being returned, so the caller receives a controller that is already showing the view.
      var presenter = new AsyncSearchResultViewController(lifetime);
      var view = new RiderFindResultUsagesView(context, Request, Presenter, Host, GetMode(context));
      presenter.SwitchTo(view);
      return presenter;
    }

    private FindResultsViewMode GetMode(IDataContext dataContext)
    {
      var textControlManager = Shell.Instance.GetComponent<ITextControlManager>();
      // Prefers the text control carried by the data context. Otherwise it uses the control
      // focused for the current client, then the one last focused for that client.
      var textControl =  dataContext.TextControl()
                         ?? textControlManager.FocusedTextControlPerClient[Rd.ClientId.Current]
                         ?? textControlManager.LastFocusedTextControlPerClient[Rd.ClientId.Current];
      
#pragma warning disable 618
      // Stays null when none of the three sources yields a text control. The popup mode is then
      // built without an anchor id.
      var textControlId = textControl?.GetTextControlId();
      var popupWindowContextSource = dataContext.GetData(UIDataConstants.PopupWindowContextSource);
      return new PopupFindResultsViewMode(textControlId, popupWindowContextSource);
    }
  }
}
