/*
 * Holds one signal per kind of runtime event a session can see: GC, allocations, event counters
 * and metrics, ADO.NET connections and commands, ASP.NET actions, debugger stops and sampling.
 * Every signal is created with the object and never replaced, so a reference taken once stays
 * valid for the whole session. It also serves as IDataEventsProvider, whose command and connection
 * members are the same signals under other names.
 */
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
using JetBrains.Core;
using JetBrains.DataFlow;

namespace DPA.Core.Session
{
  /// <summary>
  /// The runtime events of a session as signals: whoever reads the collector's stream fires them,
  /// the session's handlers and inspections listen.
  /// </summary>
  public class ClrEvents : IClrEvents, IDataEventsProvider
  {
    /// <summary>
    /// RundownFinished, EventsFinished, OnMethodOffsets and OnAllocationTick are plain signals with
    /// no timestamp attached, unlike the ISignalWithTimestamp ones.
    /// </summary>
    public ISignal<Unit> RundownFinished { get; } = new Signal<Unit>();
    public ISignal<Unit> EventsFinished { get; } = new Signal<Unit>();
    /// <summary>
    /// Carries the allocation event together with its callstack, wrapped in EventWithCallstack.
    /// </summary>
    public ISignalWithTimestamp<EventWithCallstack<AllocationTick>> OnAllocationTickWithCallstack { get; } = new SignalWithTimestamp<EventWithCallstack<AllocationTick>>();
    public ISignalWithTimestamp<GcStart> OnGcStart { get; } = new SignalWithTimestamp<GcStart>();
    public ISignalWithTimestamp<GcStop> OnGcStop { get; } = new SignalWithTimestamp<GcStop>();
    public ISignalWithTimestamp<GcHeapStat> OnGcHeapStat { get; } = new SignalWithTimestamp<GcHeapStat>();
    /// <summary>
    /// The event counter and metrics signals, one for each kind of published value.
    /// </summary>
    public ISignalWithTimestamp<SumEventCounter> OnSumEventCounter { get; } = new SignalWithTimestamp<SumEventCounter>();
    public ISignalWithTimestamp<MeanEventCounter> OnMeanEventCounter { get; } = new SignalWithTimestamp<MeanEventCounter>();
    public ISignalWithTimestamp<CounterRateValuePublished> OnCounterRateValuePublished { get; } = new SignalWithTimestamp<CounterRateValuePublished>();
    public ISignalWithTimestamp<GaugeValuePublished> OnGaugeValuePublished { get; } = new SignalWithTimestamp<GaugeValuePublished>();
    public ISignalWithTimestamp<HistogramValuePublished> OnHistogramValuePublished { get; } = new SignalWithTimestamp<HistogramValuePublished>();
    public ISignalWithTimestamp<UpDownCounterRateValuePublished> OnUpDownCounterRateValuePublished { get; } = new SignalWithTimestamp<UpDownCounterRateValuePublished>();
    /// <summary>
    /// Only the opening of a connection and the start of a command carry a callstack. Closing,
    /// completion and reader disposal arrive without one.
    /// </summary>
    public ISignalWithTimestamp<EventWithCallstack<ConnectionOpened>> OnConnectionOpenedWithCallstack { get; } = new SignalWithTimestamp<EventWithCallstack<ConnectionOpened>>();
    public ISignalWithTimestamp<ConnectionClosed> OnConnectionClosed { get; } = new SignalWithTimestamp<ConnectionClosed>();
    public ISignalWithTimestamp<EventWithCallstack<CommandExecuting>> OnCommandExecutingWithCallstack { get; } = new SignalWithTimestamp<EventWithCallstack<CommandExecuting>>();
    public ISignalWithTimestamp<CommandExecuted> OnCommandExecuted { get; } = new SignalWithTimestamp<CommandExecuted>();
    public ISignalWithTimestamp<CommandDataReaderDisposing> OnCommandDataReaderDisposing { get; } = new SignalWithTimestamp<CommandDataReaderDisposing>();
    /// <summary>
    /// ASP.NET events: one before-event, and one after-event each for controller actions, page
    /// handlers and view components.
    /// </summary>
    public ISignalWithTimestamp<AspBeforeEvent> OnAspBeforeEvent { get; } = new SignalWithTimestamp<AspBeforeEvent>();
    public ISignalWithTimestamp<AfterControllerActionMethod> OnAfterControllerActionMethod { get; } = new SignalWithTimestamp<AfterControllerActionMethod>();
    public ISignalWithTimestamp<AfterHandlerMethod> OnAfterHandlerMethod { get; } = new SignalWithTimestamp<AfterHandlerMethod>();
    public ISignalWithTimestamp<AfterViewComponent> OnAfterViewComponent { get; } = new SignalWithTimestamp<AfterViewComponent>();
    /// <summary>
    /// Debugger break and continue, and the start and stop of debug IPC.
    /// </summary>
    public ISignalWithTimestamp<DebuggerBreak> OnDebuggerBreak { get; } = new SignalWithTimestamp<DebuggerBreak>();
    public ISignalWithTimestamp<DebuggerContinue> OnDebuggerContinue { get; } = new SignalWithTimestamp<DebuggerContinue>();
    public ISignalWithTimestamp<DebugIpcStart> OnDebugIpcStart { get; } = new SignalWithTimestamp<DebugIpcStart>();
    public ISignalWithTimestamp<DebugIpcStop> OnDebugIpcStop { get; } = new SignalWithTimestamp<DebugIpcStop>();
    public ISignal<MethodOffsets> OnMethodOffsets { get; } = new Signal<MethodOffsets>();
    public ISignalWithTimestamp<MessageCheckDelay> OnMessageCheckDelay { get; } = new SignalWithTimestamp<MessageCheckDelay>();
    public ISignalWithTimestamp<SortedSample> OnSortedSampling { get; } = new SignalWithTimestamp<SortedSample>();

    /// <summary>
    /// A different AllocationTick type, named through Impl.Inspections, delivered without a
    /// timestamp or a callstack wrapper.
    /// </summary>
    public ISignal<Impl.Inspections.AllocationTick> OnAllocationTick { get; } = new Signal<Impl.Inspections.AllocationTick>();
    /// <summary>
    /// A SimpleSignal labelled with its own property name.
    /// </summary>
    public ISimpleSignal StreamingFinished { get; } = new SimpleSignal(nameof(StreamingFinished));

    /// <summary>
    /// Explicit interface members: code holding IDataEventsProvider and code holding ClrEvents
    /// advise the very same signal instance, so one fire reaches both sets of handlers.
    /// </summary>
    ISignalWithTimestamp<EventWithCallstack<CommandExecuting>> IDataEventsProvider.OnCommandExecuting => OnCommandExecutingWithCallstack;
    ISignalWithTimestamp<EventWithCallstack<ConnectionOpened>> IDataEventsProvider.OnConnectionOpened => OnConnectionOpenedWithCallstack;
  }
}
