/*
 * Aggregates allocation events chosen by a subclass filter and turns them into suspicions once the
 * data stream ends. Each matching tick is summed under its type id and then under its callstack
 * leaf node, keeping a count and a total amount. When streaming finishes, each (type, leaf node)
 * pair is expanded into a stack trace through the callstack forest. A suspicion is fired only if
 * that trace has a user frame. The processing state then moves to Ready.
 */
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Model.Session;
using DPA.Core.Processing;
using DPA.Core.Session.Impl.Stacktrace;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Session.Impl.Inspections
{
  public abstract class AllocationInspection : IInspection
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<AllocationInspection>();
    private readonly SessionId mySessionId;

    [NotNull]
    private readonly CallstackForest myCallstackForest;

    /// <summary>
    /// Counts every (type, node) pair examined at finalization, including those dropped for lacking
    /// a user frame, for the log line.
    /// </summary>
    private int myTotalSuspicionCount;
    private int myTotalSuspicionWithUserFrameCount;
    private readonly IAsyncDataController<ProcessingState> myProcessingStateDataController;

    /// <summary>
    /// The subclass filter that decides which ticks this inspection aggregates.
    /// </summary>
    protected abstract bool IsMatched(AllocationTick allocationTick);

    protected AllocationInspection(Lifetime lifetime,
                                   [NotNull] IDataEventsProvider dataEventsProvider,
                                   [NotNull] IAsyncDataControllerGroup asyncDataControllerGroup,
                                   SessionId sessionId,
                                   [NotNull] CallstackForest callstackForest)
    {
      if (dataEventsProvider == null) throw new ArgumentNullException(nameof(dataEventsProvider));
      mySessionId = sessionId;
      myCallstackForest = callstackForest ?? throw new ArgumentNullException(nameof(callstackForest));

      dataEventsProvider.OnAllocationTick.Advise(lifetime, OnAllocationTick);
      myProcessingStateDataController = DataProviders.CreateAsync(Model.ProcessingState.Processing, asyncDataControllerGroup);
      OnSuspicion = new Signal<Suspicion>(lifetime, "OnSuspicion" + GetType().Name);
      // Finalization runs once the provider signals the end of streaming, after all ticks have
      // been aggregated.
      dataEventsProvider.StreamingFinished.Advise(lifetime, FinalizeInspection);
    }

    private void FinalizeInspection()
    {
      foreach (var typeStatistics in myTypeStatisticsMap.Values)
      {
        foreach (var pair in typeStatistics.ByNodeStatistics)
        {
          ProceedSuspicion(typeStatistics, pair.Key, pair.Value);
        }
      }

      ourLogger.Info("SessionId: {0}, {1} inspection generate {2} suspicions containing {3} with user frames", mySessionId, Type, myTotalSuspicionCount, myTotalSuspicionWithUserFrameCount);
      // Ready is set only after every suspicion has been fired, so listeners waiting on the state
      // see the complete set.
      myProcessingStateDataController.Value = Model.ProcessingState.Ready;
    }

    protected class Statistics
    {
      public long TotalAmount;
      public long Count;
    }

    protected class TypeStatistics
    {
      /// <summary>
      /// Leaf nodes are compared by node index, so ticks from distinct NodeEntry instances for the
      /// same node share one entry.
      /// </summary>
      public readonly Dictionary<CallstackForest.NodeEntry, Statistics> ByNodeStatistics = new Dictionary<CallstackForest.NodeEntry, Statistics>(CallstackForest.NodeEntry.NodeIndexComparer);
      public string TypeName;

      public void AddTick(CallstackForest.NodeEntry nodeEntry, long allocationAmount)
      {
        Statistics statistics;
        if (!ByNodeStatistics.TryGetValue(nodeEntry, out statistics))
        {
          statistics = new Statistics();
          ByNodeStatistics.Add(nodeEntry, statistics);
        }

        statistics.Count++;
        statistics.TotalAmount += allocationAmount;
      }
    }

    /// <summary>
    /// Keyed by the tick's type id. The name is taken from the first tick seen for that id.
    /// </summary>
    private readonly Dictionary<ulong, TypeStatistics> myTypeStatisticsMap = new Dictionary<ulong, TypeStatistics>();

    private void ProceedSuspicion(TypeStatistics type, CallstackForest.NodeEntry leafNodeEntry, Statistics statistics)
    {
      myTotalSuspicionCount++;
      var stacktrace = GetStacktrace(leafNodeEntry);
      // Pairs whose stack trace has no user frame are counted but produce no suspicion.
      if (stacktrace.FirstUserFrame != null)
      {
        myTotalSuspicionWithUserFrameCount++;
      }
      else
      {
        return;
      }

      // The suspicion carries the summed amount. For example, three ticks of 100, 200 and 50 at
      // one node give 350.
      var suspicion = new Suspicion(Type, stacktrace, type.TypeName, statistics.TotalAmount);
      OnSuspicion.Fire(suspicion);
    }

    private RuntimeStackTrace GetStacktrace(CallstackForest.NodeEntry leafNodeEntry)
    {
      var frames = myCallstackForest.GetFrames(leafNodeEntry);
      return new RuntimeStackTrace
      {
        StackFrames = frames
      };
    }

    protected abstract IssueType Type { get; }

    private void OnAllocationTick(AllocationTick allocationTick)
    {
      if (!IsMatched(allocationTick))
      {
        return;
      }

      TypeStatistics typeStatistics;
      if (!myTypeStatisticsMap.TryGetValue(allocationTick.Tick.TypeID, out typeStatistics))
      {
        typeStatistics = new TypeStatistics {TypeName = allocationTick.Tick.TypeName};
        myTypeStatisticsMap.Add(allocationTick.Tick.TypeID, typeStatistics);
      }

      typeStatistics.AddTick(allocationTick.BacktraceNodeEntry, allocationTick.Tick.AllocationAmount);
    }

    public ISignal<Suspicion> OnSuspicion { get; }
    public IAsyncDataProvider<ProcessingState> ProcessingState => myProcessingStateDataController;
  }

  /// <summary>
  /// Pairs a raw collector tick with the callstack node of its backtrace, and is the input to
  /// IsMatched.
  /// </summary>
  public class AllocationTick
  {
    public DataCollector.Dal.AllocationTick Tick;
    public CallstackForest.NodeEntry BacktraceNodeEntry;
  }
}
