/*
 * Turns the unit test tree's search text into a filter value. Each SearchQuery change queues a
 * task that sets the grouping event's wait time from the tree's item count, then fires the event.
 * When the event's outgoing side fires, the current query becomes Value: an empty or null query
 * gives the whole-solution criterion, and any other query gives a TextCriterion that matches a
 * test element when one of its tree nodes, or any ancestor node, fuzzy-matches the text. Suspend
 * stops Value updates, and Resume reapplies the current query.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.TreeModels;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Query;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
  public class RiderUnitTestTextFilter : IUnitTestTreeFilter, ISuspendable
  {
    [NotNull]
    public IProperty<string> SearchQuery { get; }

    [NotNull]
    private readonly Lifetime myLifetime;

    /// <summary>
    /// Keeps wait-time updates from queued tasks that run at the same time from overlapping.
    /// </summary>
    [NotNull]
    private readonly object myUpdateProlongationStrategySync = new object();

    [NotNull]
    private readonly IShellLocks myLocks;

    [NotNull]
    private readonly IUnitTestTree myTree;

    /// <summary>
    /// Sits between query changes and Value, so a burst of typing is grouped before the filter is
    /// rebuilt.
    /// </summary>
    [NotNull]
    private readonly FreeThreadedGroupingEvent myTextFilterGroupingEvent;

    public IProperty<IUnitTestTreeFilterValueObject> Value { get; }

    public RiderUnitTestTextFilter(Lifetime lifetime, [NotNull] IShellLocks locks, [NotNull] IUnitTestTree tree)
    {
      // Starts with the whole-solution criterion, the same value an empty query gives.
      Value = new Property<IUnitTestTreeFilterValueObject>(lifetime, nameof(RiderUnitTestTextFilter) + "::" + nameof(Value), FilterValue.Create(SolutionCriterion.Instance));
      SearchQuery = new Property<string>(lifetime, nameof(RiderUnitTestTextFilter) + "::" + nameof(SearchQuery));

      // Each change, including a clear back to empty, goes through the grouping event rather than
      // updating Value directly.
      SearchQuery.Change.Advise_NoAcknowledgement(lifetime, UpdateProlongationStrategy);

      myLifetime = lifetime;
      myLocks = locks;

      myTree = Assertion.NotNull(tree, "tree != null");

      myTextFilterGroupingEvent = new FreeThreadedGroupingEvent(
        lifetime,
        locks.Tasks,
        GroupingEventProlongation.PostponeRequests,
        TimeSpan.Zero);

      // Reads SearchQuery.Value when the event fires, so the latest query is used, not the one
      // that started the wait.
      myTextFilterGroupingEvent.Outgoing.Advise(lifetime, () => FConverter(SearchQuery.Value));
    }

    private void UpdateProlongationStrategy()
    {
      myLocks.Tasks.Queue(myLifetime, () =>
      {
        lock (myUpdateProlongationStrategySync)
        {
          var count = myTree.Items.Count;
          // Wait time grows with tree size: under 1000 items it is 5 ms, over 50000 it is 500 ms,
          // otherwise count/100 ms with integer division, e.g. 20000 items give 200 ms and 1234
          // items give 12 ms.
          if (count < 1000)
            myTextFilterGroupingEvent.WaitTime = TimeSpan.FromMilliseconds(5);
          else if (count > 50000)
            myTextFilterGroupingEvent.WaitTime = TimeSpan.FromMilliseconds(500);
          else
          {
            // Scaling up to a maximum of 500ms.
            var timeout = count / 100;
            myTextFilterGroupingEvent.WaitTime = TimeSpan.FromMilliseconds(timeout);
          }
        }

        // Fired after the lock is released and after the wait time is set, so this request uses
        // the new delay.
        myTextFilterGroupingEvent.FireIncoming();
      });
    }

    private void FConverter(string? arg)
    {
      // Changes made while suspended are dropped here; Resume recomputes from the current query.
      if (IsSuspended)
        return;
      Value.Value = StringUtil.IsNullOrEmpty(arg)
        ? FilterValue.Create(SolutionCriterion.Instance)
        : FilterValue.Create(new TextCriterion(arg, myTree));
    }

    /// <summary>
    /// Compared by query text, so rebuilding it for the same query gives an equal criterion.
    /// </summary>
    private class TextCriterion : IUnitTestElementCriterion
    {
      [NotNull]
      private readonly string mySearchQuery;

      [NotNull]
      private readonly IUnitTestTree myTree;

      [NotNull]
      private readonly IdentifierMatcher myMatcher;

      [NotNull]
      private readonly object myMatcherLock = new object();

      public TextCriterion([NotNull] string searchQuery, [NotNull] IUnitTestTree tree)
      {
        mySearchQuery = Assertion.NotNull(searchQuery, "searchQuery != null");
        myTree = Assertion.NotNull(tree, "tree != null");

        // Built once for each query; a new query makes a new TextCriterion and matcher.
        myMatcher = new IdentifierMatcher(searchQuery, IdentifierMatchingStyle.CAMEL_HUMPS, TypoCorrectionType.COMBINED);
      }

      /// <summary>
      /// An element with no nodes in the tree never matches.
      /// </summary>
      public bool Matches(IUnitTestElement entity)
      {
        // Search text in the element's nodes and their parents up to the root
        return myTree.GetNodes(entity.Id).Any(Matches);
      }

      private bool Matches([CanBeNull] TreeModelNode node)
      {
        if (node == null)
          return false;

        var text = RiderUnitTestTreeNodePresenter.GetTextForFilter((IUnitTestTreeNode)node);
        // The single matcher is used by one thread at a time.
        lock (myMatcherLock)
        {
          if (myMatcher.Matches(text))
            return true;
        }

        // Walks up one parent at a time until a node matches or the root is passed.
        return node.Parent != null && Matches(node.Parent);
      }

      /// <summary>
      /// Fixes the set of matching ids at this moment, so later tree changes do not alter the
      /// snapshot.
      /// </summary>
      public IUnitTestElementCriterion CreateSnapshot()
      {
        // Create Id snapshot of elements that matches our search text.
        return TestElementCriterion.From(myTree.Items.Where(id => myTree.GetNodes(id).Any(Matches)).ToArray());
      }

      public override bool Equals(object obj)
      {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((TextCriterion)obj);
      }

      private bool Equals(TextCriterion other)
      {
        // Only the query text counts; the tree and the matcher are ignored by both Equals and
        // GetHashCode.
        return mySearchQuery == other.mySearchQuery;
      }

      public override int GetHashCode()
      {
        return mySearchQuery.GetHashCode();
      }
    }

    public bool IsSuspended { get; private set; }

    public void Suspend()
    {
      IsSuspended = true;
    }

    public void Resume()
    {
      IsSuspended = false;
      // Applies the current query at once, without the grouping delay.
      FConverter(SearchQuery.Value);
    }
  }
}
