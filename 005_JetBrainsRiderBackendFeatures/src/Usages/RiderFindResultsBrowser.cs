/*
 * Publishes find-usages results to the frontend model and keeps grouping-rule choices in
 * application settings. The constructor pushes every grouping rule to the host with its stored or
 * default enabled state, then writes later toggles back to settings. ShowContent opens one host
 * session per call, keyed by a static counter and tied to a nested lifetime. It wires the
 * session's rerun, settings and show-more signals to find-usages actions, and registers the
 * session by usage-list id and by search request. RiderFindUsagesDataRuleProvider reads the id map
 * to resolve selected items, and TryGetSession reads the request map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using static JetBrains.Application.Settings.WellKnownRootKeys;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Presentation;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Feature.Services.UsageView;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [SolutionComponent]
  public class RiderFindResultsBrowser : IFindResultsBrowser
  {
    /// <summary>
    /// Parent lifetime for every session created in ShowContent, so ending the component ends all
    /// its sessions.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly RiderUsageListProvider myUsageListProvider;
    private readonly IconHost myIconHost;

    /// <summary>
    /// Static, so it is shared by all instances; each ShowContent uses the current value as the
    /// session key and then increments it, e.g. the first session gets key 0 and the next gets 1.
    /// </summary>
    private static int ourFindUsagesSessionCounter;
    private readonly FindUsagesModel myRdFindUsagesHost;

    /// <summary>
    /// Keyed by the usage list's ListId; each entry is added under its session's lifetime.
    /// </summary>
    public ConcurrentDictionary<string, RiderFindUsagesSession> Sessions { get; } =
      new ConcurrentDictionary<string, RiderFindUsagesSession>();

    private readonly ConcurrentDictionary<SearchRequest, RdUsagesSession> mySessionsByRequest =
      new ConcurrentDictionary<SearchRequest, RdUsagesSession>();

    public RiderFindResultsBrowser(Lifetime lifetime,
      ISolution solution,
      SolutionModel solutionModel,
      RiderUsageGroupingRules rulesProvider,
      RiderUsageListProvider usageListProvider,
      IconHost iconHost,
      ISettingsStore settingsStore)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myUsageListProvider = usageListProvider;
      myIconHost = iconHost;

      // The host is fetched once, from the solution current at construction.
      myRdFindUsagesHost = solutionModel.GetCurrentSolution().GetFindUsagesHost();

      var settings = new RiderFindResultsBrowserSettingHelper(lifetime, settingsStore);
      var rules = rulesProvider.GetRules();
      // Must be set before the loop below, which subscribes to the items of this exact list.
      myRdFindUsagesHost.GroupingRules.SetValue(new RdUsageGroupingRuleList(CreateRules(rules, settings)));

      foreach (var currentRule in myRdFindUsagesHost.GroupingRules.Value.Items)
      {
        currentRule.Enabled.Advise(lifetime, newIsEnabled =>
        {
          // Single throws unless exactly one rule has this id, so rule ids must be unique.
          var r = rules.Single(rx => rx.RuleId == currentRule.Id);
          // Comparing against the stored-or-default value avoids redundant writes, e.g. a rule
          // with default true set to true writes nothing, while setting it to false stores false.
          if (settings.GetIsEnabled(r.RuleId, r.DefaultValue) != newIsEnabled)
            settings.SetIsEnabled(r.RuleId, newIsEnabled);
        });
      }
    }

    private List<RdUsageGroupingRule> CreateRules(IRiderUsageGroupingRule[] rules,
      RiderFindResultsBrowserSettingHelper settings)
    {
      return rules.Select(model =>
      {
        var rdUsageGroupingRule = new RdUsageGroupingRule(model.RuleId, model.Name, myIconHost.Transform(model.IconId),
          int.MaxValue, model.IsSeparable, model.IsNavigateable, model.Configurable, model.PriorityDependsOnUsages,
          null, false);
        // Initial state comes from settings, falling back to the rule's default when nothing is
        // stored.
        rdUsageGroupingRule.Enabled.Value = settings.GetIsEnabled(model.RuleId, model.DefaultValue);
        return rdUsageGroupingRule;
      }).ToList();
    }

    public void ShowContent(IOccurrenceBrowserDescriptor descriptor)
    {
      // Null means no session id to go to.
      ShowContent(descriptor, null);
    }

    public void ShowContent(IOccurrenceBrowserDescriptor descriptor, int? gotoSessionId)
    {
      // The factory runs with a fresh lifetime nested in the component lifetime and returns the
      // model stored under the counter's pre-increment value.
      myRdFindUsagesHost.Sessions.AddOrReplaceLifetimed(myLifetime, ourFindUsagesSessionCounter++, lf =>
      {
        // Both creation and teardown of the session must happen on the main thread.
        mySolution.Locks.AssertMainThread();
        lf.OnTermination(() => { mySolution.Locks.AssertMainThread(); });

        // The descriptor must be a SearchDescriptor, and later casts also need the simple and
        // async descriptor interfaces, or these casts throw.
        var session = new RiderFindUsagesSession(lf, mySolution,
          myUsageListProvider, (SearchDescriptor) descriptor, gotoSessionId);

        // Only show-usages sessions get the rerun, settings and show-more handlers.
        if (session.Model is RdShowUsagesSession usageModel)
        {
          // Prolonged to the session lifetime so the context stays valid for actions triggered
          // later from the frontend.
          var context = ((ISimpleOccurrenceBrowserDescriptor) descriptor).UserDataHolder
            .GetData(FindResultsViewModeKeys.ContextKey).Prolongate(lf);
          // Runs the find-usages action under a read lock with the captured context;
          // ShowMoreUsages below runs the same action.
          usageModel.RunFindUsages.Advise(lf, () =>
          {
            using (mySolution.Locks.UsingReadLock())
              mySolution.GetComponent<IActionManager>()
                .ExecuteAction<JetBrains.MelbeTra.Features.Navigation.Features.FindUsages.FindUsagesAction>(context);
          });

          // Opens the advanced find-usages action with the same context.
          usageModel.RunFindUsagesSettings.Advise(lf, () =>
          {
            using (mySolution.Locks.UsingReadLock())
              mySolution.GetComponent<IActionManager>()
                .ExecuteAction<JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced.
                  FindUsagesAdvancedAction>(context);
          });

          usageModel.ShowMoreUsages.Advise(lf, () =>
          {
            using (mySolution.Locks.UsingReadLock())
              mySolution.GetComponent<IActionManager>()
                .ExecuteAction<JetBrains.MelbeTra.Features.Navigation.Features.FindUsages.FindUsagesAction>(context);
          });
        }

        // On session termination the search is signalled to stop and the descriptor's own lifetime
        // is terminated.
        lf.AddAction(() => ((IAsyncOccurrenceBrowserDescriptor) descriptor).StopSignal.Fire(true));
        lf.AddAction(() => ((ISimpleOccurrenceBrowserDescriptor) descriptor).LifetimeDefinition.Terminate());

        // Both registrations use the session lifetime, tying lookup entries to the open session.
        Sessions.Add(lf, session.UsageList.Model.ListId, session);
        mySessionsByRequest.Add(lf, ((SearchDescriptor) descriptor).Request, session.Model);

        return session.Model;
      });
    }

    /// <summary>
    /// The model of the open session that shows the results of the request, or null.
    /// </summary>
    [CanBeNull]
    public RdUsagesSession TryGetSession(SearchRequest request) =>
      mySessionsByRequest.TryGetValue(request, out var session) ? session : null;

    /// <summary>
    /// Reads and writes per-rule enabled flags as one indexed boolean entry keyed by rule id.
    /// </summary>
    private class RiderFindResultsBrowserSettingHelper
    {
      private readonly IContextBoundSettingsStoreLive mySettingsStore;
      private readonly SettingsIndexedEntry mySettingsEntry;


      public RiderFindResultsBrowserSettingHelper(Lifetime lifetime, ISettingsStore settingsStore)
      {
        mySettingsEntry = settingsStore.Schema.GetIndexedEntry<RiderFindResultsBrowserSettings, string, bool>(uts =>
          uts.Groupings);
        // Bound application-wide for the component lifetime, so changes apply across solutions.
        mySettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      }

      public void SetIsEnabled(string name, bool isEnabled)
      {
        mySettingsStore.SetIndexedValue(mySettingsEntry, name, null, isEnabled);
      }

      public bool GetIsEnabled([NotNull] string ruleId, bool defaultValue)
      {
        // Null when no value is stored for the rule, which selects the default.
        var isEnabled = (bool?) mySettingsStore.GetIndexedValue(mySettingsEntry, ruleId, null);

        return isEnabled ?? defaultValue;
      }
    }
  }

  /// <summary>
  /// Settings class stored under the housekeeping root key.
  /// </summary>
  [SettingsKey(typeof(HousekeepingSettings), typeof(Rider.Backend.Resources.Strings),
    nameof(Strings.RiderFindResultsBrowserSettingsSettingDescription))]
  public class RiderFindResultsBrowserSettings
  {
    /// <summary>
    /// Maps a grouping rule id to whether that grouping is enabled.
    /// </summary>
    [SettingsIndexedEntry(typeof(Rider.Backend.Resources.Strings), nameof(Strings.GroupingsSettingDescription))]
    public IIndexedEntry<string, bool> Groupings;
  }
}
