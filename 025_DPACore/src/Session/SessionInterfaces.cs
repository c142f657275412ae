using System;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Asp;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.DataCollector.Dal.EventCounters;
using DPA.Core.DataCollector.Dal.Metrics;
using DPA.Core.DataCollector.Dal.Sampling;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.DataCollector.Dal.Win32k;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Core.Session
{
  /// <summary>The solution's usage statistics, as the processing reports them.</summary>
  public interface ISolutionStatistics : IDpaSolutionStatistics
  {
  }

  /// <summary>The usage statistics of one data session.</summary>
  public interface ISessionStatistics
  {
    /// <summary>The process was not monitored, for the given reason.</summary>
    void MonitoringProcessFiltered(MonitoringFilterReason reason);
  }

  /// <summary>The file the collector streams a session's events into.</summary>
  public interface IStreamingStorage
  {
    FileSystemPath StorageFilePath { get; }

    /// <summary>The file, open for the collector to write the session's events into.</summary>
    Microsoft.Win32.SafeHandles.SafeFileHandle StorageFileHandle { get; }

    /// <summary>Keeps the file from being deleted while the lifetime lasts.</summary>
    void LockSession(Lifetime lifetime);

    /// <summary>The file is kept when the session ends, instead of being deleted with it.</summary>
    void TakeSnapshotFileOwnership();
  }

  /// <summary>What the collector reports about a session besides its events.</summary>
  public interface IClrDataProvider
  {
    ISignal<SessionStarted> SessionStarted { get; }
    IReadonlyProperty<CollectorSessionStopReason?> StopReason { get; }
    ISignal<LogReport> OnLogReport { get; }
  }

  /// <summary>The runtime events of a session, in the order they happened.</summary>
  public interface IClrEvents
  {
    /// <summary>The rundown (the methods and modules loaded before the session) was read.</summary>
    ISignal<JetBrains.Core.Unit> RundownFinished { get; }

    /// <summary>All events of the session were read.</summary>
    ISignal<JetBrains.Core.Unit> EventsFinished { get; }

    ISignalWithTimestamp<EventWithCallstack<AllocationTick>> OnAllocationTickWithCallstack { get; }
    ISignalWithTimestamp<GcStart> OnGcStart { get; }
    ISignalWithTimestamp<GcStop> OnGcStop { get; }
    ISignalWithTimestamp<GcHeapStat> OnGcHeapStat { get; }
    ISignalWithTimestamp<SumEventCounter> OnSumEventCounter { get; }
    ISignalWithTimestamp<MeanEventCounter> OnMeanEventCounter { get; }
    ISignalWithTimestamp<CounterRateValuePublished> OnCounterRateValuePublished { get; }
    ISignalWithTimestamp<GaugeValuePublished> OnGaugeValuePublished { get; }
    ISignalWithTimestamp<HistogramValuePublished> OnHistogramValuePublished { get; }
    ISignalWithTimestamp<UpDownCounterRateValuePublished> OnUpDownCounterRateValuePublished { get; }
    ISignalWithTimestamp<EventWithCallstack<ConnectionOpened>> OnConnectionOpenedWithCallstack { get; }
    ISignalWithTimestamp<ConnectionClosed> OnConnectionClosed { get; }
    ISignalWithTimestamp<EventWithCallstack<CommandExecuting>> OnCommandExecutingWithCallstack { get; }
    ISignalWithTimestamp<CommandExecuted> OnCommandExecuted { get; }
    ISignalWithTimestamp<CommandDataReaderDisposing> OnCommandDataReaderDisposing { get; }
    ISignalWithTimestamp<AspBeforeEvent> OnAspBeforeEvent { get; }
    ISignalWithTimestamp<AfterControllerActionMethod> OnAfterControllerActionMethod { get; }
    ISignalWithTimestamp<AfterHandlerMethod> OnAfterHandlerMethod { get; }
    ISignalWithTimestamp<AfterViewComponent> OnAfterViewComponent { get; }
    ISignalWithTimestamp<DebuggerBreak> OnDebuggerBreak { get; }
    ISignalWithTimestamp<DebuggerContinue> OnDebuggerContinue { get; }
    ISignalWithTimestamp<DebugIpcStart> OnDebugIpcStart { get; }
    ISignalWithTimestamp<DebugIpcStop> OnDebugIpcStop { get; }

    /// <summary>The map of a method's IL offsets to its native code's offsets.</summary>
    ISignal<MethodOffsets> OnMethodOffsets { get; }
    ISignalWithTimestamp<MessageCheckDelay> OnMessageCheckDelay { get; }
    ISignalWithTimestamp<SortedSample> OnSortedSampling { get; }
  }
}
