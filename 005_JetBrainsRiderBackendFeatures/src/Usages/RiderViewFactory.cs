/*
 * Creates the Rider views for Find and Goto Usages. RiderViewFactory keeps the request, navigation
 * host and presenter, leaves view creation to subclasses, and returns a DefaultResultProcessor for
 * results. RiderFindResultUsagesView routes asynchronous search results through a bridge created
 * by the host. It tags the descriptor with the view mode and data context and ties the bridge's
 * lifetime to the search's lifetime. In tool-window mode it also shows a progress notification.
 * ProcessAsyncResults has to run before CommitResults, because the bridge does not exist until
 * then.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.ContextNotifications;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.Feature.Services.Navigation.PopupMenus;

namespace JetBrains.Rider.Backend.Features.Usages
{
  /// <summary>
  /// Base abstract class that abstracts R# logic for creating Find/Goto Usages view
  /// </summary>
  public abstract class RiderViewFactory : IAsyncFindResultViewFactory
  {
    /// <summary>
    /// Subclasses hand these three values to each view they create.
    /// </summary>
    protected readonly SearchRequest Request;
    protected readonly INavigationExecutionHost Host;
    protected readonly ISearchResultPresenter Presenter;

    protected RiderViewFactory(SearchRequest request, INavigationExecutionHost host, ISearchResultPresenter presenter)
    {
      Request = request;
      Host = host;
      Presenter = presenter;
    }

    public abstract IAsyncFindResultView CreateView(IDataContext context, Lifetime lifetime,
      IAsyncSearchResult asyncResult);

    /// <summary>
    /// The supplied default processor is ignored. Results always go to a new DefaultResultProcessor
    /// built from this factory's presenter, request and host.
    /// </summary>
    public IFindResultResultProcessor CreateResultProcessor(IDataContext context, IAsyncSearchResult asyncResult, IFindResultResultProcessor defaultResultProcessor)
    {
      return new DefaultResultProcessor(Presenter, Request, Host);
    }
  }
  
  /// <summary>
  /// Default Usages request processor.
  /// Just creates view when data is ready
  /// </summary>
  public class RiderFindResultUsagesView : IAsyncFindResultView
  {
    [NotNull] private readonly ISearchResultPresenter mySearchResultPresentor;
    [NotNull] private readonly INavigationExecutionHost myNavigationExecutionHost;
    /// <summary>
    /// Null until ProcessAsyncResults runs. It is set once per call.
    /// </summary>
    [CanBeNull] private IAsyncOccurrenceBridge myAsyncOccurrenceBridge;
    private readonly FindResultsViewMode myMode;
    private readonly ISolution mySolution;

    public IDataContext Context { get; set; }
    public SearchRequest SearchRequest { get; set; }

    public RiderFindResultUsagesView([NotNull] IDataContext context,
      [NotNull] SearchRequest searchRequest,
      [NotNull] ISearchResultPresenter searchResultPresentor,
      [NotNull] INavigationExecutionHost navigationExecutionHost,
      FindResultsViewMode mode)
    {
      Context = context;
      SearchRequest = searchRequest;
      mySearchResultPresentor = searchResultPresentor;
      myNavigationExecutionHost = navigationExecutionHost;
      myMode = mode;
      // The solution is taken from the data context once, and is later used for its locks and for
      // the notification host.
      mySolution = context.GetData(ProjectModelDataConstants.SOLUTION);
    }

    public IProgressIndicator ProcessAsyncResults(LifetimeDefinition searchRequestExecutionLifetimeDefinition,
      IAsyncSearchResult asyncResult)
    {
      myAsyncOccurrenceBridge = myNavigationExecutionHost.CreateAsyncDescriptorBridge(searchRequestExecutionLifetimeDefinition,
        Context, SearchRequest.Title, OccurrencePresentationOptions.DefaultOptions, () =>
        {
          using var ctx = CompilationContextCookie.GetExplicitUniversalContextIfNotSet();
          var asyncDescriptor = mySearchResultPresentor.TryCreateAsyncDescriptor(SearchRequest);
          if (asyncDescriptor != null)
          {
            // Stores the view mode and the context on the descriptor, so code that later reads the
            // descriptor can tell popup from tool window and reach the originating context.
            asyncDescriptor.UserDataHolder.PutData(FindResultsViewModeKeys.Key, myMode);
            asyncDescriptor.UserDataHolder.PutData(FindResultsViewModeKeys.ContextKey, Context);
          }

          return asyncDescriptor;
        });
      // Keeps the data context alive for as long as the bridge exists.
      Context.Prolongate(myAsyncOccurrenceBridge.Lifetime);

      Assertion.AssertNotNull(myAsyncOccurrenceBridge, "myAsyncOccurrenceDescriptor != null");
      myAsyncOccurrenceBridge.ProcessAsyncResult(searchRequestExecutionLifetimeDefinition.Lifetime, asyncResult);
      // When the bridge's lifetime ends, the search execution lifetime is terminated with it.
      myAsyncOccurrenceBridge.Lifetime.OnTermination(searchRequestExecutionLifetimeDefinition.Terminate);
      var indicator = myAsyncOccurrenceBridge.Indicator;

      if (myMode is ToolWindowFindResultsViewMode)
      {
        // The cast expects the bridge's indicator to be a ProgressIndicator. Any other type throws
        // InvalidCastException. The notification lives on the search execution lifetime.
        var model = new RiderSearchContextNotificationModel(searchRequestExecutionLifetimeDefinition, mySolution.Locks, (ProgressIndicator)indicator);
        mySolution.GetComponent<IContextNotificationHost>().Create(model);
      }

      return indicator;
    }

    public bool CommitResults(ICollection<IOccurrence> results)
    {
      // Before ProcessAsyncResults runs, the results are dropped, yet true is still returned.
      myAsyncOccurrenceBridge?.CommitResults(results);
      return true;
    }
  }
}
