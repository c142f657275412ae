/*
 * Waits until an SQL issue's statistic rises above a live threshold, converts its call-tree stack
 * into session stack frames, and then keeps a presentation issue in the session data container in
 * step with later changes. ProcessIssue is the only entry point, and subclasses supply the
 * per-message suppression state and the concrete issue object. Changes to the threshold, filter
 * state or license flag, or a suppression of the issue's user method, set a shared rescan flag.
 * That flag drives a loop that removes, rechecks or recreates the issue. The loop ends only when a
 * suppression applies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.Model;
using DPA.Core.Model.Session;
using DPA.Core.Presentation.Impl.Highlightings;
using DPA.Core.Processing.Impl;
using CodebaseFilterService = DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Core.Session.Metadata;
using DPA.Monitoring.Services.Issues;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Monitoring.Services.EventHandlers.Sql
{
  public abstract class SqlIssuesHandler<TKey, TData, TThreshold>
    where TKey : ISqlIssueKey
    where TData : ISqlIssueData<TThreshold>
    where TThreshold : struct, IComparable<TThreshold>, IEquatable<TThreshold>
  {
    protected readonly IMonitoringSessionDataContainer mySessionDataContainer;
    private readonly ISuppressService mySuppressService;
    private readonly ICallTree myCallTree;
    private readonly ISessionMetadata mySessionMetadata;
    private readonly IAsyncResolver myAsyncResolver;
    protected readonly Lifetime myLifetime;
    private readonly IReadonlyProperty<FilterState> myFilterState;
    protected readonly string ProgramName;
    private readonly IReadonlyProperty<TThreshold> myThreshold;
    private readonly IReadonlyProperty<bool?> myIsLicensed;
    private readonly ICodebaseAccessService myCodebaseAccessService;
    private readonly IssueType myDpaIssueType;

    protected abstract CodebaseFilterService.SuppressState<TThreshold> GetSuppressState(TKey issueKey, string messageId);
    protected abstract IIssue CreatePresentationIssue(
      TKey key,
      IReadonlyProperty<TData> issueStatisticsProperty,
      Method method,
      StackTrace stacktrace);

    protected SqlIssuesHandler(
      IMonitoringSessionDataContainer sessionDataContainer,
      ISuppressService suppressService,
      ICallTree callTree,
      ISessionMetadata sessionMetadata,
      IAsyncResolver asyncResolver,
      IReadonlyProperty<FilterState> filterState,
      IReadonlyProperty<TThreshold> threshold,
      IReadonlyProperty<bool?> isLicensed,
      IProcessorFacade.SessionStartingArgs sessionStartingArgs,
      ICodebaseAccessService codebaseAccessService,
      IssueType dpaIssueType,
      Lifetime lifetime)
    {
      mySessionDataContainer = sessionDataContainer;
      mySuppressService = suppressService;
      myCallTree = callTree;
      mySessionMetadata = sessionMetadata;
      myAsyncResolver = asyncResolver;
      myLifetime = lifetime;
      myFilterState = filterState;
      myThreshold = threshold;
      myIsLicensed = isLicensed;
      myDpaIssueType = dpaIssueType;
      myCodebaseAccessService = codebaseAccessService;

      var exePath = FileSystemPath.TryParse(sessionStartingArgs.ProcessInfo.ExePath);
      // An unparsable or empty executable path leaves ProgramName empty; the filter check below
      // receives it as is.
      ProgramName = exePath.IsNullOrEmpty() ? string.Empty : exePath.Name;
    }

    [SuppressMessage("MelbeTra", "RedundantAssignment")]
    public async Task ProcessIssue(TKey key, ViewableProperty<TData> issueStatisticsProperty)
    {
      // The condition threshold.CompareTo(metric) < 0 holds only when the metric is strictly
      // greater: with threshold 100, a metric of 100 keeps waiting and 101 passes.
      await issueStatisticsProperty.Compose(myLifetime, myThreshold,
        (statistics, threshold) => threshold.CompareTo(statistics.Metric) < 0).NextTrueValueAsync(myLifetime);

      var stackTrace = myCallTree.ResolveStackTrace(key.CallTreeIndex);
      // Stacks without a user frame never produce an issue; the method returns after the first
      // wait.
      if (stackTrace.HasUserFrame)
      {
        var stackFrames = new StackFrame[stackTrace.StackFrames.Length];
        for (int i = 0; i < stackTrace.StackFrames.Length; i++)
        {
          // Index i is shared by the raw and converted arrays, so the async resolver gets the raw
          // method index paired with its converted method.
          stackFrames[i] = mySessionMetadata.GetNonPersistedStackFrame(stackTrace.StackFrames[i]);
          myAsyncResolver.Process(stackTrace.StackFrames[i].ManagedMethodIndex, stackFrames[i].Method);
        }

        var converted = new StackTrace(stackFrames);
        // The user method from this frame is used for suppression matching, source lookup and
        // issue creation.
        var userFrame = converted.StackFrames.First(frame => frame.IsUserCode);

        var doRescan = new ViewableProperty<bool>();
        myThreshold.Change.Advise(myLifetime, threshold => { doRescan.Value = true; });
        mySuppressService.IssueSuppressed.Advise(myLifetime, (ISuppressService.SuppressArgs args) =>
        {
          // Only suppressions that target this issue's own user method trigger a rescan.
          if (args.Method == userFrame.UserMethod)
          {
            doRescan.Value = true;
          }
        });
        myFilterState.Change.Advise(myLifetime, _ => { doRescan.Value = true; });
        myIsLicensed.Change.Advise(myLifetime, _ => { doRescan.Value = true; });

        IIssue presentationIssue = null;
        do
        {
          var suppressStatus = new CodebaseFilterService.SuppressState<TThreshold>();
          // The flag is cleared before the awaits below, so any change during this pass sets it
          // again and releases the final wait at once.
          doRescan.Value = false;

          if (presentationIssue != null)
          {
            var statistics = issueStatisticsProperty.Value;
            // On a rescan, for example after the threshold is raised from 100 to 200 while the
            // metric is 150, the shown issue is removed and the wait below blocks again.
            if (statistics.Metric.CompareTo(myThreshold.Value) <= 0)
            {
              mySessionDataContainer.RemoveIssue(presentationIssue);
              presentationIssue = null;
            }
          }

          await issueStatisticsProperty.Compose(myLifetime, myThreshold,
            (statistics, threshold) => threshold.CompareTo(statistics.Metric) < 0).NextTrueValueAsync(myLifetime);

          // The filter applies only when licensed; a null license value counts as false, so
          // unlicensed sessions skip filtering. A filtered-out issue is removed and the loop idles
          // until the next change.
          if (myIsLicensed.Maybe.ValueOrDefault.GetValueOrDefault() && !IssuesFilterLogic.PassFilter(myFilterState.Value, converted, ProgramName))
          {
            if (presentationIssue != null)
            {
              mySessionDataContainer.RemoveIssue(presentationIssue);
              presentationIssue = null;
            }

            await doRescan.NextTrueValueAsync(myLifetime);
            continue;
          }

          if (myIsLicensed.Maybe.ValueOrDefault.GetValueOrDefault())
          {
            suppressStatus = await mySuppressService.IsSuppressed(converted, myDpaIssueType.ToSuppressIssueType(),
                                                                  messageId => GetSuppressState(key, messageId));
          }
          else
          {
            // Without a license, nothing is ever suppressed and no metric check applies.
            suppressStatus = new CodebaseFilterService.SuppressState<TThreshold>(false);
          }

          // A suppression removes any shown issue and stops watching this key for good.
          if (suppressStatus.IsSuppressed)
          {
            if (presentationIssue != null)
            {
              mySessionDataContainer.RemoveIssue(presentationIssue);
            }

            break;
          }

          // A suppression with its own threshold keeps the issue only while the metric exceeds
          // that threshold; otherwise the issue is removed and the code waits for a new value
          // above it.
          if (suppressStatus.IsCheckMetric)
          {
            if (presentationIssue != null)
            {
              var statistics = issueStatisticsProperty.Value;
              if (statistics.Metric.CompareTo(suppressStatus.Threshold) <= 0)
              {
                mySessionDataContainer.RemoveIssue(presentationIssue);
                presentationIssue = null;
              }
            }

            await issueStatisticsProperty.NextValueAsync(myLifetime,
                                                         data => suppressStatus.Threshold.CompareTo(data.Metric) < 0);
          }

          await myCodebaseAccessService.GetSource(myLifetime, userFrame.UserMethod, mySessionDataContainer.Now);

          // The issue is created once and reused across rescans until one of the branches above
          // removes it.
          if (presentationIssue == null)
          {
            presentationIssue = CreatePresentationIssue(key, issueStatisticsProperty, userFrame.UserMethod, converted);
          }

          // After this wait returns, the flag is true, so the while condition starts another pass.
          await doRescan.NextTrueValueAsync(myLifetime);
        } while (doRescan.Value);
      }
    }
  }
}
