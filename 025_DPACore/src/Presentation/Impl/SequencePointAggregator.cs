/*
 * Keeps an index from each sequence point to the active issues whose stack traces pass through it,
 * updated from add and remove events on the codebase filter service. On each event the issue's
 * non-null frames are walked. On add, the issue goes into a per-sequence-point concurrent set that
 * is created on demand. On remove, the issue leaves that set, and the entry is dropped once the
 * set is empty. The index therefore holds only sequence points that have at least one issue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Processing;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Presentation.Impl
{
  [UsedImplicitly]
  public class SequencePointAggregator
  {
    private readonly ILogger myLogger = Logger.GetLogger<SequencePointAggregator>();
    public DictionaryEvents<SequencePoint, IReadOnlySet<Issue>> SequencePointToIssues { get; }

    public SequencePointAggregator(Lifetime lifetime, ICodebaseFilterService codebaseFilterService)
    {
      // Keys are compared with SequencePoint.IdComparer, so sequence point instances with the same
      // id share one entry.
      SequencePointToIssues = new DictionaryEvents<SequencePoint, IReadOnlySet<Issue>>(
          lifetime, new PropertyId<KeyValuePair<SequencePoint, IReadOnlySet<Issue>>>("SequencePointAggregator"),
          new Dictionary<SequencePoint, IReadOnlySet<Issue>>(SequencePoint.IdComparer)
      );
      codebaseFilterService.ActiveIssues.AddRemove.Advise(
          lifetime, args =>
          {
            var issue = args.Value.Value;
            myLogger.Trace("Advise {0}, Ack {1}, IssueId: {2}", args.Action, args.IsAcknowledging, args.Value.Key);

            // An issue can visit the same sequence point in several frames. Adding again is
            // harmless because the set overwrites the existing key, and later removals of an issue
            // that is already gone do nothing.
            foreach (var stackFrame in issue.StackTrace.StackFrames.WhereNotNull())
            {
              var sequencePoint = stackFrame.SequencePoint;
              if (sequencePoint != null)
              {
                if (args.IsAdding)
                {
                  ((MyConcurrentSet<Issue>) SequencePointToIssues.GetOrCreateValue(
                          sequencePoint,
                          () => new MyConcurrentSet<Issue>(Issue.IdComparer)))
                     .Add(issue);
                }
                else if (args.IsRemoving)
                {
                  var issues = SequencePointToIssues.GetValueSafe(sequencePoint);
                  if (!(issues is null))
                  {
                    var concurrentIssues = (MyConcurrentSet<Issue>) issues;
                    concurrentIssues.Remove(issue);
                    // Dropping the empty set keeps sequence points without issues out of the
                    // dictionary and its listeners.
                    if (concurrentIssues.Count == 0)
                      SequencePointToIssues.Remove(sequencePoint);
                  }
                }
              }
            }
          }
      );
    }

    [ThreadSafe]
    private class MyConcurrentSet<T> : IReadOnlySet<T>
    {
      private readonly ConcurrentDictionary<T, byte> myDictionary;

      /// <summary>
      /// The dictionary is created with a concurrency level of 2 and an initial capacity of 4,
      /// because most sets hold only a few issues.
      /// </summary>
      public MyConcurrentSet([NotNull] IEqualityComparer<T> comparer) =>
          myDictionary = new ConcurrentDictionary<T, byte>(2, 4, comparer);

      public bool Contains(T item) => myDictionary.ContainsKey(item);
      public IEnumerator<T> GetEnumerator() => myDictionary.Keys.GetEnumerator();

      /// <summary>
      /// Assigning through the indexer makes Add idempotent: a duplicate simply overwrites the same
      /// key.
      /// </summary>
      public void Add(T item) => myDictionary[item] = 0;

      public void Remove(T item) => myDictionary.TryRemove(item, out _);

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

      public int Count => myDictionary.Count;
    }
  }
}
