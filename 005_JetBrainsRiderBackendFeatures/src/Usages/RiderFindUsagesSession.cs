using System.Collections.Specialized;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.RdBackend.Common.Features.Usages;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Options;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Goto;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Popups;
using JetBrains.TextControl.FindUsages;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Usages
{
  /// <summary>
  /// Owns the backend side of one find usages or show usages session. It mirrors the descriptor's
  /// items into UsageList, exposes the matching RD model and reruns the search when the frontend
  /// asks.
  /// </summary>
  public class RiderFindUsagesSession
  {
    /// <summary>
    /// Caps how many times ReRun restarts itself after a failed document commit. When retriesSoFar
    /// reaches 10, a warning is logged and the rerun is dropped.
    /// </summary>
    private const int MaxRetriesOnFailedCommit = 10;
    private readonly ILogger myLogger = Logger.GetLogger<RiderFindUsagesSession>();

    public RdUsagesSession Model { get; }
    public RiderUsageList UsageList { get; }

    public RiderFindUsagesSession(Lifetime lifetime, ISolution solution, RiderUsageListProvider provider,
      SearchDescriptor searchDescriptor, int? gotoSessionId)
    {
      var title = StringUtil.MakeTitle(searchDescriptor.Title.Value);
      var userDataHolder = searchDescriptor.UserDataHolder;

      var findResultsViewMode =
        userDataHolder.GetData(FindResultsViewModeKeys.Key) as PopupFindResultsViewMode;

      // We need a lifetime to attach all the signal handlers to, to avoid duplicate
      // signal handlers when we rerun find usages and create new request/descriptor.
      // The descriptor, request and search result are often allocated on the stack so we
      // can't use them as a lifetime.
      UsageList = provider.ConvertUsageList(lifetime, searchDescriptor, findResultsViewMode != null);

      // Add all usages from in-memory descriptors before we're advised of changes, otherwise
      // the frontend could receive changed notification, but no new entries
      searchDescriptor.RwLock.ReadLock.Acquire();
      try
      {
        UsageList.AddUsages(searchDescriptor.BindableItems, searchDescriptor.BindableItems.Count);
        searchDescriptor.BindableItems.CollectionChanged += (sender, args) =>
        {
          // The usage list can only append or clear. A Remove is tolerated only when it leaves the
          // collection empty, so the frontend never needs per-item removal.
          Assertion.Assert(args.Action == NotifyCollectionChangedAction.Add ||
                           args.Action == NotifyCollectionChangedAction.Reset ||
                           args.Action == NotifyCollectionChangedAction.Remove &&
                           searchDescriptor.BindableItems.IsEmpty(),
            "Usages can be only added or cleared, instead were {0}", args.Action);

          // Note that the find usages descriptors already escape the read lock
          if (lifetime.IsTerminated)
            return;

          if (args.Action == NotifyCollectionChangedAction.Add)
            myLogger.Trace("Enqueueing {0} new items to be added...", args.NewItems.Count);
          else
            myLogger.Trace("Clearing usages list");

          // The handler can fire on any thread. Queuing under the solution read lock, tied to the
          // session lifetime, keeps UsageList updates ordered and stops them once the session
          // ends.
          solution.Locks.ExecuteOrQueueReadLockEx(lifetime, "RiderFindUsageSession::AddItems",
            () =>
            {
              // args is captured by the closure, so the queued action sees the same NewItems that
              // were logged when the event was raised.
              if (args.Action == NotifyCollectionChangedAction.Add)
                UsageList.AddUsages(args.NewItems, args.NewItems.Count);
              else
                UsageList.ClearUsages();
            });
        };
      }
      finally
      {
        // The handler is registered before the lock is released, so no item added between the
        // initial copy and the subscription is lost.
        searchDescriptor.RwLock.ReadLock.Release();
      }

      var settingsStore = Shell.Instance.GetComponent<ISettingsStore>();
      // Jumping straight to a single usage is allowed only when the caller did not force the
      // usages window and the application-wide setting enables it.
      var gotoSingleUsageIfPossible = userDataHolder.GetData(OccurrenceSyncPopupMenu.ForceShowUsagesWindowKey) ==
                                      null && settingsStore.BindToContextTransient(ContextRange.ApplicationWide)
                                        .GetValue(
                                          SearchAndNavigationOptions.GotoSingleUsageImmediatelyExpression);

      var usages = provider.ConvertUsageTargetList(lifetime, searchDescriptor);
      // A view mode in the descriptor's user data selects the popup "show usages" model. Without
      // one, the tool-window model is used, which is the only model supporting rerun.
      this.Model = findResultsViewMode == null
        ? (RdUsagesSession)new RdFindUsagesSession(false, !gotoSingleUsageIfPossible, gotoSessionId, title,
          this.UsageList.Model, usages.Model)
        : new RdShowUsagesSession(findResultsViewMode.TextControlId, GetPopupContext(lifetime, findResultsViewMode.ContextSource), null, 199, title, this.UsageList.Model,
          usages.Model);

      searchDescriptor.IsUpdatingContent.Change.Advise_HasNew(lifetime,
        args =>
        {
          // Change of IsUpdatingContent may need to commit (private) trans (on resulted ViewModel) - i.e. needs write lock
          solution.Locks.QueueReadLock(lifetime, "RiderFindUsagesSession::IsUpdatingContent", () =>
          {
            myLogger.Verbose("Find usages search is complete: {0}", !args.New);
            // IsUpdatingContent true means the search is still running, so completeness is its
            // negation.
            this.Model.IsSearchComplete.Value = !args.New;
            var canReRun = (this.Model as RdFindUsagesSession)?.CanReRun;
            // A stub request cannot be searched again, so rerun stays disabled for it even after
            // completion.
            if (canReRun != null)
              canReRun.Value = !args.New && !(searchDescriptor.Request is SearchRequestStub);
            this.UsageList.DumpTelemetryStats();
          });
        });

      (this.Model as RdFindUsagesSession)?.ReRun.Advise(lifetime, _ => ReRun(solution, searchDescriptor));
    }

    /// <summary>
    /// Returns null unless the popup context is a Rider-customized one, because only those can be
    /// mapped to the RD model.
    /// </summary>
    [CanBeNull]
    static RdPopupWindowContextBase GetPopupContext(Lifetime lifetime, PopupWindowContextSource contextSource)
    {
      var contextModel = contextSource?.Create(lifetime);
      if (contextModel == null || !contextModel.IsRiderCustomized())
        return null;

      return ((IRiderPopupWindowContext)contextModel).MapToRdModel();
    }

    /// <summary>
    /// Reruns the descriptor's search. Uncommitted documents are committed first and the rerun
    /// repeats after the commit. A failed commit retries up to MaxRetriesOnFailedCommit times.
    /// </summary>
    private void ReRun(ISolution solution, SearchDescriptor descriptor, int retriesSoFar = 0)
    {
      var psiServices = solution.GetPsiServices();
      if (!psiServices.Files.AllDocumentsAreCommitted)
      {
        // Until we're passing back a reply on the actual commit delay, assume that the commit and find usages
        // will both finish on the bg thread in quick succession. If by some chance we don't then we should
        // recommit and refind
        solution.GetComponent<RequirementsManager>().ExecuteActionAsync(
          CommitAllDocumentsRequirement.GetInstance(solution),
          () => ReRun(solution, descriptor),
          () =>
          {
            // retriesSoFar counts earlier failures. Retry 0 here is the first failure, so up to 11
            // commit attempts happen in total.
            myLogger.Trace("Retrying find usages after failed commit, retry {0}", retriesSoFar);
            if (retriesSoFar < MaxRetriesOnFailedCommit)
              ReRun(solution, descriptor, retriesSoFar + 1);
            else
              myLogger.Warn("Failed to rerun find usages because of document commit failures");
          },
          false);
        // The search must not run against uncommitted PSI. The success or failure callback
        // continues the work.
        return;
      }

      // Normally, the search request asserts we have a compilation context. If the Psi is not complete,
      // this will throw. However, we need it so gotos (and find usages) work when Psi is not complete
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance))
      {
        // Note that this is going to be completely synchronous on the main thread! But it should be OK with SelfImplementedReadLock
        if (descriptor.Request is IAsyncSearchRequest asyncRequest && asyncRequest.IsAsyncSupported)
        {
          // Nested in the descriptor lifetime, so closing the descriptor also cancels this
          // refresh. It is terminated on completion or on error.
          var refreshLifetime = Lifetime.Define(descriptor.LifetimeDefinition.Lifetime);

          // Note that this constructor adds a trigger to CreateOccurrenceConsumer and will set
          // IsUpdatingContent to false
          var result = new RefreshFindResulstView(solution, descriptor);

          var finder = psiServices.Finder;
          // Content is marked as updating before Clear. This way the frontend sees the emptied
          // list as a search in progress rather than an empty result.
          descriptor.IsUpdatingContent.Value = true;
          descriptor.Clear();

          var indicator = new LiveCombinedProgressIndicator(refreshLifetime.Lifetime);

          var asyncSearchResult = asyncRequest.SearchAsync(indicator, finder,
            _ => refreshLifetime.Terminate(), error => ShowError(error, refreshLifetime));
          // Results are processed only if the search was not already finished or failed
          // synchronously, since both callbacks terminate refreshLifetime.
          if (asyncSearchResult != null && !refreshLifetime.IsTerminated)
          {
            // Continuation on main thread
            var asyncResultIndicator = result.ProcessAsyncResults(refreshLifetime, asyncSearchResult);
            // The async progress is attached with an eternal lifetime. It is removed only by the
            // combined indicator's own lifetime, refreshLifetime.
            indicator.Add(Lifetime.Eternal, asyncResultIndicator);
          }
          else
          {
            indicator.Stop();
            // No async results will arrive, so the updating flag is reset here. Otherwise the
            // session would stay incomplete and rerun would stay disabled.
            descriptor.IsUpdatingContent.Value = false;
          }
        }
        else
          descriptor.Search();
      }
      // Cookies and locks dispose at the end
    }

    /// <summary>
    /// Reports the error and ends the refresh. The guard avoids terminating an already finished
    /// lifetime.
    /// </summary>
    private void ShowError(string message, LifetimeDefinition refreshLifetime)
    {
      Logger.Fail(message);
      if (!refreshLifetime.IsTerminated)
        refreshLifetime.Terminate();
    }
  }
}
