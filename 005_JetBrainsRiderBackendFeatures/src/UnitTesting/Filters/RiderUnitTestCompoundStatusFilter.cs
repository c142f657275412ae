/*
 * Extends the compound status filter with a text search term and publishes the combined active
 * filter for the unit test session tree. Query changes pass through a grouping event whose wait
 * time grows with the total test count, and the grouped output runs UpdateActiveFilter.
 * UpdateActiveFilter runs on the task queue: it snapshots the status, framework and text filters,
 * stores either null or a RiderSelectedFilter, then tells the bound protocol tree that a filter
 * was applied. A lock-guarded counter drives IsBusy while updates run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.BindableLinq.Dependencies;
using JetBrains.Application.UI.TreeModels.New;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
  public class RiderUnitTestCompoundStatusFilter : CompoundUnitTestStatusFilter
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IShellLocks myLocks;
    private readonly RiderUnitTestTreeHost myTreeHost;
    private readonly LiveTreeGroupModel<Int32<IUnitTestElement>> myTreeModel;
    private readonly FreeThreadedGroupingEvent myTextFilterGroupingEvent;
    /// <summary>
    /// Count of filter updates currently running, guarded by myBusyCounterSync; IsBusy is true
    /// while it is above zero.
    /// </summary>
    private int myBusyCounter;

    [NotNull]
    public IUnitTestTextFilter TextFilter { get; }

    public IProperty<bool> IsBusy { get; }

    /// <summary>
    /// Hides the base Value so the stored filter object also carries the search query.
    /// </summary>
    public new RiderUnitTestSessionFilterObject Value
    {
      get { return GetValue(); }
      set { SetValue(value); }
    }
    
    public RiderUnitTestCompoundStatusFilter(
      Lifetime lifetime,
      ILogger logger,
      IShellLocks locks,
      RiderUnitTestTreeHost treeHost,
      LiveTreeGroupModel<Int32<IUnitTestElement>> treeModel,
      [NotNull] IUnitTestTargetFrameworkFilter targetFrameworkFilter,
      [NotNull] IUnitTestTextFilter textFilter,
      [NotNull] [ItemNotNull] params IUnitTestSessionStatusFilter[] filters) : base(lifetime, targetFrameworkFilter, filters)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myLocks = locks;
      myTreeHost = treeHost;
      myTreeModel = treeModel;
      TextFilter = Assertion.NotNull(textFilter, "textFilter != null");
      IsBusy = new Property<bool>(lifetime, $"RiderUnitTestCompoundStatusFilter.IsBusy");
      
      // Created with zero wait time; UpdateProlongationStrategy sets the real wait before each
      // incoming fire.
      myTextFilterGroupingEvent = new FreeThreadedGroupingEvent(lifetime, locks.Tasks, GroupingEventProlongation.Event, TimeSpan.Zero);
      myTextFilterGroupingEvent.Outgoing.Advise(lifetime, UpdateActiveFilter);
      // Each query change first re-tunes the wait time and then fires the grouping event, whose
      // output runs UpdateActiveFilter.
      TextFilter.SearchQuery.Change.Advise_NoAcknowledgement(lifetime, UpdateProlongationStrategy);
    }

    private readonly object myBusyCounterSync = new object();
    private readonly object myUpdateProlongationStrategySync = new object();
    
    private void UpdateProlongationStrategy()
    {
      myLocks.Tasks.Queue(myLifetime, () =>
      {
        lock (myUpdateProlongationStrategySync)
        {
          // Wait is 5 ms under 1000 tests, 500 ms over 50000, otherwise total/100 ms with integer
          // division. For example, 20000 tests give 200 ms and 999 tests give 5 ms, while 1000
          // tests give 10 ms.
          var total = myTreeHost.TotalTestCount.Value;
          if (total < 1000)
          {
            myTextFilterGroupingEvent.WaitTime = TimeSpan.FromMilliseconds(5);
          }
          else if (total > 50000)
          {
            myTextFilterGroupingEvent.WaitTime = TimeSpan.FromMilliseconds(500);
          }
          else
          {
            var val = total / 100;
            myTextFilterGroupingEvent.WaitTime = TimeSpan.FromMilliseconds(val);
          }
        }

        // Fired after the wait time is set, so this fire already uses the updated prolongation.
        myTextFilterGroupingEvent.FireIncoming();
      });
    }

    public new RiderUnitTestSessionFilterObject GetValue()
    {
      // Captures status, selected frameworks and query together so they can be stored as a single
      // object.
      return new RiderUnitTestSessionFilterObject(Status, TargetFrameworkFilter.SelectedTargetFrameworkIds.Value, TextFilter.SearchQuery.Value);
    }

    public new void SetValue(RiderUnitTestSessionFilterObject value)
    {
      // The base handles status and frameworks; the query is assigned afterwards through the live
      // property, so query listeners are notified of it.
      base.SetValue(value);
      TextFilter.SearchQuery.Value = value.SearchQuery;
    }

    protected override void UpdateActiveFilter()
    {
      myLocks.Tasks.Queue(myLifetime, () =>
      {
        lock (myBusyCounterSync)
        {
          // Incremented inside the queued task, so IsBusy turns true when the update starts
          // running, not when it is queued.
          myBusyCounter++;
          IsBusy.SetValue(myBusyCounter > 0);
        }

        myLogger.Verbose().DoActivity("UnitTestUpdateFilter", () =>
        {
          // Only enabled status filters count. Having none enabled, or only the all-tests filter,
          // is treated as no status restriction and becomes null.
          var unitTestSessionStatusFilters = myFilters.Where(f => f.IsEnabled.Value).ToArray();
          if (unitTestSessionStatusFilters.Length == 0 ||
              unitTestSessionStatusFilters.Length == 1 && unitTestSessionStatusFilters[0] is AllTestsFilter)
          {
            unitTestSessionStatusFilters = null;
          }

          var targetFrameworkFilterSnapshot = TargetFrameworkFilterSnapshot.Create(TargetFrameworkFilter);
          RiderUnitTestTextFilterSnapshot riderUnitTestTextFilterSnapshot = RiderUnitTestTextFilterSnapshot.Create(TextFilter, myTreeModel);

          // When every part is null, ActiveFilter is set to null rather than to an empty filter.
          if (unitTestSessionStatusFilters == null && targetFrameworkFilterSnapshot == null && riderUnitTestTextFilterSnapshot == null)
          {
            ActiveFilter.Value = null;
          }
          else
          {
            ActiveFilter.Value = new RiderSelectedFilter(unitTestSessionStatusFilters, targetFrameworkFilterSnapshot, riderUnitTestTextFilterSnapshot);
          }

          // Expanding everything is limited to a non-empty query in a session with fewer than 300
          // tests.
          if (StringUtil.IsNotEmpty(TextFilter.SearchQuery.Value) && myTreeHost.TotalTestCount.Value < 300)
          {
            // small optimization to avoid redundant CPU load when TotalTestCount grows
            myTreeHost.ExpandAll();
          }
          
          // Notification goes through ExecuteOrQueueEx rather than directly from the task, and it
          // is skipped when the protocol tree is not bound.
          myLocks.ExecuteOrQueueEx(myLifetime, "RiderUnitTestCompoundStatusFilter::UpdateActiveFilter::FilterIsApplied", () =>
          {
            if (myTreeHost.ProtocolTree.IsBound)
              myTreeHost.ProtocolTree.FilterIsApplied();
          });
        });

        lock (myBusyCounterSync)
        {
          myBusyCounter--;
          IsBusy.SetValue(myBusyCounter > 0);
        }
      });
    }

    /// <summary>
    /// Exposes the text and target framework parts of an active filter separately; either part may
    /// be null.
    /// </summary>
    public interface IRiderSelectedFilter
    {
      [CanBeNull]
      IUnitTestSessionFilter TextFilter { get; }

      [CanBeNull]
      IUnitTestSessionFilter TfFilter { get; }
    }

    /// <summary>
    /// Active filter that adds an optional text snapshot on top of base status and framework
    /// matching.
    /// </summary>
    private class RiderSelectedFilter : SelectedFilter, IRiderSelectedFilter
    {
      [CanBeNull]
      private readonly IUnitTestTextFilterSnapshot myTextFilter;

      public IUnitTestSessionFilter TextFilter
      {
        get { return myTextFilter; }
      }

      public IUnitTestSessionFilter TfFilter => FrameworkFilter;

      public RiderSelectedFilter([CanBeNull] [ItemNotNull] IUnitTestSessionStatusFilter[] statusFilters,
        [CanBeNull] TargetFrameworkFilterSnapshot targetFrameworkFilter,
        [CanBeNull] IUnitTestTextFilterSnapshot unitTestTextFilter) : base(statusFilters, targetFrameworkFilter)
      {
        myTextFilter = unitTestTextFilter;
      }

      public override IEnumerable<IDependencyDefinition> Dependencies
      {
        get
        {
          if (myTextFilter == null)
          {
            return base.Dependencies;
          }

          // Distinct drops dependencies that appear in both the base and the text filter.
          return base.Dependencies.Concat(myTextFilter.Dependencies).Distinct();
        }
      }

      public override bool Matches(IUnitTestElement element)
      {
        // The text snapshot is consulted only after the base accepts the element; a null snapshot
        // adds no restriction.
        if (!base.Matches(element)) return false;
        return myTextFilter == null || myTextFilter.Matches(element);
      }

      public override int GetHashCode()
      {
        int code = base.GetHashCode();
        if (myTextFilter != null)
        {
          // Mixes the query hash into the base hash by multiplying by 397 and XORing.
          code = (code * 397) ^ myTextFilter.SearchQuery.GetHashCode();
        }

        return code;
      }

      protected bool Equals(RiderSelectedFilter other)
      {
        // Compares only the hash codes from GetHashCode, which cover the base state and the search
        // query.
        return GetHashCode() == other.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requires the exact same runtime type, so an instance of a subclass never compares equal
        // to this type.
        if (obj.GetType() != GetType()) return false;
        return Equals((RiderSelectedFilter) obj);
      }

      public override string ToString()
      {
        var defaultText = base.ToString();

        if (myTextFilter != null)
        {
          string searchQuery = myTextFilter.SearchQuery;
          if (!StringUtil.IsNullOrEmpty(searchQuery))
          {
            // For example, a query of foo appends " | 'foo'" to the base text.
            defaultText += " | '" + searchQuery + "'";
          }
        }

        return defaultText;
      }
    }
  }
}
