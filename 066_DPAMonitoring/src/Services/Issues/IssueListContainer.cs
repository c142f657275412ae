/*
 * Holds issues in a list sorted by start time and then by id, with every access made under a lock
 * on that list. Lookups, inserts and removals locate issues by binary search using that ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DPA.Monitoring.Services.Issues {
  public class IssueListContainer {
    private readonly List<IIssue> myIssues = new();

    public int GetIssueCount() {
      lock (myIssues) {
        return myIssues.Count;
      }
    }

    public IIssue GetIssue(int index) {
      lock (myIssues) {
        // Out-of-range indexes return null, which callers use as an end marker.
        return index < myIssues.Count && index >= 0 ? myIssues[index] : null;
      }
    }

    public void RemoveIssue(IIssue issue) {
      lock (myIssues) {
        var index = myIssues.BinarySearch(issue, new IssueComparer());
        if (index >= 0 && index < myIssues.Count && myIssues[index].Id == issue.Id) {
          myIssues.RemoveAt(index);
        }
      }
    }

    public int GetIssueIndex(IIssue issue) {
      lock (myIssues) {
        return myIssues.BinarySearch(issue, new IssueComparer());
      }
    }

    public int GetNearestIssueIndex(DateTime time) {
      var index = 0;
      lock (myIssues) {
        index = myIssues.BinarySearch(Issue.CreateStub(time), new IssueComparer());
        if (index < 0) {
          // Without an exact hit this picks the last issue starting before the time. Example:
          // starts 10, 20 and 30 with time 25 give ~index 2 and so index 1; time 5 gives 0.
          index = Math.Max(0, ~index - 1);
        }
      }

      return index;
    }

    public void InsertIssue(IIssue issue) {
      lock (myIssues) {
        var index = myIssues.BinarySearch(issue, new IssueComparer());
        if (index < 0) {
          index = ~index;
        }

        // An equal issue is inserted beside the existing one, so duplicates are kept.
        myIssues.Insert(index, issue);
      }
    }

    public void CopyFrom(IssueListContainer other, Func<IIssue, bool> filter) {
      // Locks this list first, then the source; the filter runs while both locks are held.
      lock (myIssues) {
        lock (other.myIssues) {
          myIssues.Clear();
          myIssues.AddRange(other.myIssues.Where(filter));
        }
      }
    }

    private readonly struct IssueComparer : IComparer<IIssue> {
      public int Compare(IIssue x, IIssue y) {
        if (x == null || y == null) {
          // A null sorts after any issue.
          return (x == null).CompareTo(y == null);
        }

        var startCompare = x.Start.CompareTo(y.Start);
        return startCompare != 0 ? startCompare : x.Id.CompareTo(y.Id);
      }
    }
  }
}
