/*
 * Reads CLR profiling events that a collector writes into a memory-mapped streaming storage,
 * decodes them and fires them as signals on an events target. StartProcessing maps the storage and
 * its global section. HandleStreamingAsync then polls that section for a session header, builds
 * the typed sub-sections, reads rundown events when the header asks for them, and then merges
 * runtime metadata, data and debugger events in timestamp order until a Finished event. Each read
 * loop decodes up to EventsPerTask events per task on the header-read scheduler and waits a fixed
 * idle interval when nothing has arrived.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Armature;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Asp;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.Model.Id;
using DPA.Core.Processing;
using DPA.Core.Util.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Common.Util.Tasks;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Session.Impl
{
  [UsedImplicitly]
  public class ClrDataProvider : IClrDataProvider
  {
    /// <summary>
    /// Upper bound on events decoded in one scheduled task before the loop returns MoreEvents and
    /// reschedules itself. A busy stream of 2500 events is therefore read in three tasks of 1000,
    /// 1000 and 500 events.
    /// </summary>
    private const int EventsPerTask = 1000;

    [NotNull] private readonly IStreamingStorage myEtwStreamingStorage;
    private readonly ISessionStatistics myStatistics;
    private readonly ILogger myLogger;

    /// <summary>
    /// Runs header polling and both event-read loops. The data-processing scheduler below runs
    /// section setup and the finish signals.
    /// </summary>
    [NotNull] private readonly ITaskScheduler myHeaderReadScheduler;
    [NotNull] private readonly ITaskScheduler myDataProcessingScheduler;

    private static readonly ILogger ourLogger = Logger.GetLogger<ClrDataProvider>();
    /// <summary>
    /// Idle delays before the next poll when nothing was read: 100 ms for the header and 1000 ms
    /// for rundown and runtime. A header that appears after one second is found after about ten
    /// polls.
    /// </summary>
    private static readonly TimeSpan ourHeaderIdleInterval = TimeSpan.FromMilliseconds(100);
    private static readonly TimeSpan ourRundownIdleInterval = TimeSpan.FromMilliseconds(1000);
    private static readonly TimeSpan ourRuntimeIdleInterval = TimeSpan.FromMilliseconds(1000);

    public const string HeaderReadScheduler = "HeaderReadScheduler";
    public const string DataProcessingScheduler = "DataProcessingScheduler";

    /// <summary>
    /// Set by AttachStreaming and mapped for the data-access lifetime, so it stays valid until the
    /// outer lifetime ends.
    /// </summary>
    private IMemoryMappedStorage myStorage;

    private readonly Lifetime myLifetime;
    private readonly Lifetime myDataAccessLifetime;
    /// <summary>
    /// Wraps the streaming lifetime. Its Token is checked at the start of every polling step and is
    /// passed to the schedulers and to Task.Delay.
    /// </summary>
    private readonly AsyncLifetime myProcessingLifetime;
    /// <summary>
    /// Lets header polling be stopped on its own. GetHeaderAsync then resolves with null instead of
    /// cancelling.
    /// </summary>
    private readonly CancellationTokenSource myHeaderWaitCancellationTokenSource;

    private ISectionsEnumerator mySectionsEnumerator;

    public ClrDataProvider(Lifetime lifetime, SessionId sessionId,
                           [NotNull] IStreamingStorage etwStreamingStorage,
                           [NotNull, Inject(HeaderReadScheduler)] ITaskScheduler headerReadScheduler,
                           [NotNull, Inject(DataProcessingScheduler)] ITaskScheduler dataReadScheduler,
                           [NotNull] ISessionStatistics statistics,
                           [NotNull] ISessionSignals sessionSignals,
                           [CanBeNull] Action<Exception> onExceptionWhileProcessing,
                           IClrEvents eventsTarget)
    {
      myLogger = ourLogger.GetSublogger(string.Format("{0}_{1}", nameof(ClrDataProvider), sessionId));
      myLifetime = lifetime;
      myEventsTarget = eventsTarget;
      mySessionSignals = sessionSignals;
      myOnExceptionWhileProcessing = onExceptionWhileProcessing;
      // Only these four dependencies are null-checked. onExceptionWhileProcessing may be null and
      // is invoked with a null-conditional call.
      myEtwStreamingStorage = etwStreamingStorage ?? throw new ArgumentNullException(nameof(etwStreamingStorage));
      myHeaderReadScheduler = headerReadScheduler ?? throw new ArgumentNullException(nameof(headerReadScheduler));
      myDataProcessingScheduler = dataReadScheduler ?? throw new ArgumentNullException(nameof(dataReadScheduler));
      myStatistics = statistics ?? throw new ArgumentNullException(nameof(statistics));

      StreamingFinished = new SimpleSignal(lifetime, nameof(StreamingFinished));
      RundownFinished = new SimpleSignal(lifetime, nameof(RundownFinished));
      OnEventPipeSequencePoint = new Signal<ulong>(lifetime, nameof(OnEventPipeSequencePoint));
      OnSessionHeader = new Signal<SessionHeader>(lifetime, nameof(OnSessionHeader));

      var streamingLifetimeDefinition = Lifetime.Define($"Session {sessionId} streaming");
      var dataAccessLifetimeDefinition = Lifetime.Define($"Session {sessionId} dataAccess");

      // The streaming lifetime ends before the data-access lifetime, so processing is asked to
      // stop before the storage and sections bound to data access are released.
      lifetime.OnTermination(() =>
      {
        myLogger.Verbose("Lifetime is terminating");
        streamingLifetimeDefinition.Terminate();
        myLogger.Verbose("streamingLifetime terminated");
        dataAccessLifetimeDefinition.Terminate();
        myLogger.Verbose("Lifetime is terminated");
      });

      myDataAccessLifetime = dataAccessLifetimeDefinition.Lifetime;
      myProcessingLifetime = new AsyncLifetime(streamingLifetimeDefinition.Lifetime, $"ClrDataProvider processing lifetime");
      myHeaderWaitCancellationTokenSource = new CancellationTokenSource();
      // The token source is disposed together with the streaming lifetime, so CancelHeaderWaiting
      // is only meaningful while streaming is alive.
      streamingLifetimeDefinition.Lifetime.OnTermination(() => myHeaderWaitCancellationTokenSource.Dispose());
    }

    /// <summary>
    /// Returns Unit so it can be scheduled as a function whose task ProceedRundownAsync passes
    /// through TryTranslateFail before reporting success.
    /// </summary>
    private Unit FireRundownFinished()
    {
      myLogger.Verbose("Fire RundownFinished signal");
      RundownFinished.Fire();
      return Unit.Instance;
    }

    /// <summary>
    /// Fires on whatever myEventsTarget holds at that moment. After HandleStreamingAsync has
    /// swapped in an ordering target, EventsFinished goes to that new target.
    /// </summary>
    private void FireStreamingFinished()
    {
      myLogger.Verbose("Fire StreamingFinished signal");
      StreamingFinished.Fire();
      myLogger.Verbose("StreamingFinished signal processed");

      myLogger.Verbose("Fire EventsFinished signal");
      myEventsTarget.EventsFinished.Fire();
      myLogger.Verbose("EventsFinished signal processed");
    }

    #region streaming

    private void AttachStreaming()
    {
      myLogger.Verbose("Attaching streaming");

      // Maps the collector's storage file from offset 0. The mapping is released when the
      // data-access lifetime terminates.
      myStorage = MemoryMappedStorageFactory.OpenReadWrite(myDataAccessLifetime, myEtwStreamingStorage.StorageFileHandle, 0L);
      // The temporary lifetime only scopes the enumerator. The section created inside is bound to
      // the data-access lifetime and outlives this block.
      using (var lifetimeDefinition = new LifetimeDefinition())
      {
        var sectionsEnumerator = myStorage.LoadSections(lifetimeDefinition.Lifetime);
        // The first top-level section becomes the global section, which holds the session header
        // and the typed sub-sections.
        sectionsEnumerator.MoveNext();

        myGlobalSection = sectionsEnumerator.Current.CreateSection(myDataAccessLifetime);
      }
    }

    private IMemoryMappedSection myGlobalSection;
    /// <summary>
    /// Reusable buffers passed by ref to the decoders, so a decoder can swap in a larger array.
    /// Their initial sizes are 100 ulong entries, 1024 bytes and 1024 chars.
    /// </summary>
    private ulong[] myStackCachedArray = new ulong[100];
    private byte[] myBytesCache = new byte[1024];
    private char[] myCharsCache = new char[1024];

    public void StartProcessing()
    {
      // Attaching runs synchronously. The streaming task is started but not awaited, so its
      // exceptions surface only through that task and the exception callback.
      AttachStreaming();

      if (myStorage != null)
        HandleStreamingAsync();
      else
        TerminateAsync();
    }

    public ISimpleSignal StreamingFinished { get; }
    public ISimpleSignal RundownFinished { get; }
    public ISignal<ulong> OnEventPipeSequencePoint { get; }
    public ISignal<SessionHeader> OnSessionHeader { get; }

    /// <summary>
    /// Walks the global section's children and stores each one by its declared type; an unknown
    /// type throws. A type that is absent leaves its field null. ReadRundown tolerates a null
    /// rundown section, but ReadRuntime uses the metadata, data and debugger fields without checks,
    /// so runtime reading requires all three.
    /// </summary>
    private void CreateSectionEnumerators()
    {
      using (var lifetimeDefinition = new LifetimeDefinition())
      {
        mySectionsEnumerator = myGlobalSection.LoadSections(lifetimeDefinition.Lifetime);
        while (mySectionsEnumerator.MoveNext())
        {
          var section = mySectionsEnumerator.Current.CreateSection(myDataAccessLifetime);
          switch ((SectionType)mySectionsEnumerator.Current.Type)
          {
            case SectionType.Rundown:
              myRundownSection = new StreamChunkedRingBufferSection(myDataAccessLifetime, section);
              break;
            case SectionType.RuntimeMetadata:
              myRuntimeMetadataSection = new StreamChunkedRingBufferSection(myDataAccessLifetime, section);
              break;
            case SectionType.RuntimeData:
              myRuntimeDataSection = new StreamChunkedRingBufferSection(myDataAccessLifetime, section);
              break;

            case SectionType.Debugger:
              myRuntimeDebuggerSection = new DebuggerSection(myDataAccessLifetime, section).GetEnumerator();
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
      }
    }

    /// <summary>
    /// Drives one whole session: header, then section setup, then rundown, then runtime.
    /// TerminateAsync is reached only when the try body completes. On cancellation or on an
    /// exception no finish signals are fired from here. On an exception, the callback runs and the
    /// exception is rethrown into the unawaited task.
    /// </summary>
    private async Task HandleStreamingAsync()
    {
      SessionHeader header = null;
      try
      {
        myLogger.Verbose("Start process streaming");

        // Resolves with null when header polling is cancelled by either token, which leads to the
        // "No header received" branch.
        header = await GetHeaderAsync();
        if (header != null && header.ErrorCode == CollectErrors.Success)
        {
          myStatistics.StreamingHeaderReceived();
          myLogger.Verbose("Header received, pid: {0} flags: {1} eventsOrdered: {2}", header.ProcessId, header.Flags, header.EventsOrdered);

          // create new events target if events are not ordered
          if (!header.EventsOrdered)
          {
            var orderedEventsTarget = new ClrEvents(myLifetime);
            var eventsArranger = new ClrEventsArranger(myLifetime, myEventsTarget, RundownFinished, OnEventPipeSequencePoint, orderedEventsTarget);
            myEventsTarget = orderedEventsTarget;
          }

          // Sections are built on the data-processing scheduler and awaited, so every section
          // field is set before the first read.
          await myDataProcessingScheduler.Schedule(myProcessingLifetime, cancelationToken => { CreateSectionEnumerators(); });

          var runtimeProceed = false;
          if (header.Flags.HasFlag(CollectFlags.RundownMetadata))
          {
            myStatistics.StreamingRundownStarted();
            runtimeProceed = await ProceedRundownAsync(header);
            myLogger.Verbose("Proceed rundown finished, pid: {0}", header.ProcessId);
          }

          // Runtime reading runs when rundown was not requested, or when rundown ended with
          // Complete (true). If the rundown stream hits Finished first (false), the runtime phase
          // is skipped and streaming goes straight to termination.
          if (!header.Flags.HasFlag(CollectFlags.RundownMetadata) || (header.Flags.HasFlag(CollectFlags.RundownMetadata) && (bool)runtimeProceed))
          {
            myStatistics.StreamingRuntimeStarted();
            await ProceedRuntimeAsync();
            myLogger.Verbose("Proceed runtime finished, pid: {0}", header.ProcessId);
          }
        }
        else if (header != null && header.ErrorCode != CollectErrors.Success)
        {
          // An error header still ends in TerminateAsync, but no sections are built and the error
          // code is published through the session start-error signal.
          myStatistics.StreamingCancelled();
          mySessionSignals.SessionStartErrorSignal.Fire(header.ErrorCode);

          myLogger.Warn("Header received cancelled, pid: {0} flags: {1} error code: {2}", header.ProcessId, header.Flags, header.ErrorCode);
        }
        else
        {
          myLogger.Warn("No header received");
        }

        TerminateAsync();
      }
      catch (OperationCanceledException)
      {
        myLogger.Verbose("streaming handling cancelled, pid: {0}", header?.ProcessId.ToString() ?? "no pid");
      }
      catch (Exception exception)
      {
        myLogger.Error(exception, "streaming handling aborted, pid: {0}", header?.ProcessId.ToString() ?? "no pid");
        myOnExceptionWhileProcessing?.Invoke(exception);
        throw;
      }
      finally
      {
        myLogger.Verbose("streaming handling finished, pid: {0}", header?.ProcessId.ToString() ?? "no pid");
      }
    }

    #endregion

    #region Streaming processing

    /// <summary>
    /// Each step reads one batch on the header-read scheduler and chains the next step from its
    /// continuation instead of looping. The returned task completes on Finished, faults through
    /// TryTranslateFail, or is cancelled when a step starts with the processing token already
    /// cancelled.
    /// </summary>
    private Task ProceedRuntimeAsync()
    {
      myLogger.Verbose("Processing runtime");

      var tcs = new TaskCompletionSource<object>();

      void Action()
      {
        if (myProcessingLifetime.Token.IsCancellationRequested)
        {
          myLogger.Trace("ProceedRuntimeAsync cancelled");
          tcs.SetCanceled();
          return;
        }

        myLogger.Trace("schedule runtime read");
        myHeaderReadScheduler.Schedule(myProcessingLifetime, cancelationToken => ReadRuntimeEvents()).ContinueWith(readRuntimeEventsTask =>
        {
          if (TryTranslateFail(readRuntimeEventsTask, tcs))
            return;

          switch (readRuntimeEventsTask.Result)
          {
            case ReadRuntimeStatus.NoEvents:
              // The continuation runs even when the delay is cancelled. Action then sees the
              // cancelled token and cancels tcs, so a pending idle wait never leaves the returned
              // task hanging.
              Task.Delay(ourRuntimeIdleInterval, myProcessingLifetime.Token)
                  .ContinueWith(a => Action(), TaskContinuationOptions.ExecuteSynchronously);
              break;

            case ReadRuntimeStatus.MoreEvents:
              Action();
              break;

            case ReadRuntimeStatus.Finished:
              myLogger.Trace("runtime read finished");
              tcs.SetResult(null);
              break;
          }
        }, TaskContinuationOptions.ExecuteSynchronously);
      }
      Action();

      return tcs.Task;
    }

    /// <summary>
    /// Returns false only when IsSucceededEx reports success. Otherwise it copies the failure onto
    /// tcs and returns true: the source task's AggregateException, its cancellation, or a generic
    /// exception when neither applies.
    /// </summary>
    private static bool TryTranslateFail<TSource, TTarget>(Task<TSource> task, TaskCompletionSource<TTarget> tcs)
    {
      if (task.IsSucceededEx())
        return false;
      if (task.Exception != null)
        tcs.SetException(task.Exception);
      else if (task.IsCanceled)
        tcs.SetCanceled();
      else
        tcs.SetException(new ApplicationException("Task faulted with unknown reason"));
      return true;
    }

    /// <summary>
    /// Same step chain as ProceedRuntimeAsync, with a 1000 ms idle wait. The result is true when
    /// the rundown completed (CompleteRundown or RundownExpired) and false when the stream finished
    /// first.
    /// </summary>
    private Task<bool> ProceedRundownAsync(SessionHeader header)
    {
      myLogger.Verbose("Processing rundown, pid: {0}", header.ProcessId);

      var tcs = new TaskCompletionSource<bool>();

      void Action()
      {
        if (myProcessingLifetime.Token.IsCancellationRequested)
        {
          myLogger.Trace("ProceedRuntimeAsync cancelled");
          tcs.SetCanceled();
          return;
        }

        myLogger.Trace("schedule runtime read");
        myHeaderReadScheduler.Schedule(myProcessingLifetime, cancelationToken => ReadRundownEvents()).ContinueWith(readRundownEventsTask =>
        {
          if (TryTranslateFail(readRundownEventsTask, tcs))
            return;

          switch (readRundownEventsTask.Result)
          {
            case ReadRundownStatus.NoEvents:
              Task.Delay(ourRundownIdleInterval, myProcessingLifetime.Token)
                  .ContinueWith(a => Action(), TaskContinuationOptions.ExecuteSynchronously);
              break;

            case ReadRundownStatus.MoreEvents:
              Action();
              break;

            case ReadRundownStatus.Complete:
              // Completes with true only after RundownFinished has fired on the data-processing
              // scheduler, so the runtime phase starts after the rundown-finished handlers have
              // run.
              myDataProcessingScheduler.Schedule(myProcessingLifetime, cancelationToken => FireRundownFinished()).ContinueWith(fireRundownFinishedTask =>
              {
                if (TryTranslateFail(fireRundownFinishedTask, tcs))
                  return;

                myLogger.Verbose("Rundown complete, pid: {0}", header.ProcessId);
                tcs.SetResult(true);
              }, TaskContinuationOptions.ExecuteSynchronously);
              break;

            case ReadRundownStatus.Finished:
              myLogger.Warn("Rundown finished without complete, pid: {0}", header.ProcessId);
              tcs.SetResult(false);
              break;
          }
        }, TaskContinuationOptions.ExecuteSynchronously);
      }

      Action();

      return tcs.Task;
    }

    /// <summary>
    /// Polls the global section every 100 ms until a header is found. The task never completes with
    /// cancellation: any cancelled state before or during a read yields null.
    /// </summary>
    private Task<SessionHeader> GetHeaderAsync()
    {
      var tcs = new TaskCompletionSource<SessionHeader>();

      void Action()
      {
        if (myProcessingLifetime.Token.IsCancellationRequested || myHeaderWaitCancellationTokenSource.Token.IsCancellationRequested)
        {
          myLogger.Trace("Header waiting cancelled");
          tcs.SetResult(null);
          return;
        }

        myLogger.Trace("schedule header read");
        myHeaderReadScheduler.Schedule(myProcessingLifetime, cancellationToken => ProcessHeader()).ContinueWith(headerTask =>
        {
          // A cancelled read is turned into a null header rather than cancellation, so
          // HandleStreamingAsync logs a missing header instead of taking its cancellation path.
          if (headerTask.IsCancelledEx())
          {
            tcs.SetResult(null);
            return;
          }

          if (TryTranslateFail(headerTask, tcs))
            return;

          if (headerTask.Result != null)
            tcs.SetResult(headerTask.Result);
          else
          {
            myLogger.Trace("No header, wait");
            Task.Delay(ourHeaderIdleInterval, myProcessingLifetime.Token)
                .ContinueWith(a => Action(), TaskContinuationOptions.ExecuteSynchronously);
          }
        }, TaskContinuationOptions.ExecuteSynchronously);
      }
      Action();

      return tcs.Task;
    }

    /// <summary>
    /// Fires the finish signals on the data-processing scheduler under the processing lifetime. The
    /// returned task is not observed.
    /// </summary>
    private void TerminateAsync()
    {
      myDataProcessingScheduler.Schedule(myProcessingLifetime, cancellationToken => { FireStreamingFinished(); });
    }

    /// <summary>
    /// Decodes single rundown events until the batch limit or the first status other than
    /// MoreEvents. For example, 1000 ordinary events return MoreEvents, and a CompleteRundown at
    /// the fifth event returns Complete right away.
    /// </summary>
    private ReadRundownStatus ReadRundownEvents()
    {
      for (var i = 0; i < EventsPerTask; i++)
      {
        switch (ReadRundown())
        {
          case ReadRundownStatus.NoEvents:
            return ReadRundownStatus.NoEvents;

          case ReadRundownStatus.Complete:
            return ReadRundownStatus.Complete;

          case ReadRundownStatus.Finished:
            return ReadRundownStatus.Finished;
        }
      }

      return ReadRundownStatus.MoreEvents;
    }

    /// <summary>
    /// Same batching as ReadRundownEvents. Here Finished comes only from a metadata Finished event,
    /// because the debugger's Finished yields MoreEvents.
    /// </summary>
    private ReadRuntimeStatus ReadRuntimeEvents()
    {
      for (var i = 0; i < EventsPerTask; i++)
      {
        switch (ReadRuntime())
        {
          case ReadRuntimeStatus.NoEvents:
            return ReadRuntimeStatus.NoEvents;
          case ReadRuntimeStatus.Finished:
            return ReadRuntimeStatus.Finished;
        }
      }

      return ReadRuntimeStatus.MoreEvents;
    }

    /// <summary>
    /// Complete means the rundown ended by its own marker, and Finished means the whole stream
    /// ended during the rundown.
    /// </summary>
    private enum ReadRundownStatus
    {
      NoEvents,
      MoreEvents,
      Complete,
      Finished
    }

    private enum ReadRuntimeStatus
    {
      NoEvents,
      MoreEvents,
      Finished
    }

    /// <summary>
    /// Process id from the header; it is used only in log messages.
    /// </summary>
    private int myPid;

    /// <summary>
    /// GetHeaderAsync checks this token before each poll and then resolves with null.
    /// </summary>
    private void CancelHeaderWaiting()
    {
      myHeaderWaitCancellationTokenSource.Cancel();
    }

    private ISessionSignals mySessionSignals;
    private readonly Action<Exception> myOnExceptionWhileProcessing;

    /// <summary>
    /// TryReadHeader yields null until the collector has written a header. A found header is
    /// published through OnSessionHeader inside the read task, before GetHeaderAsync receives it.
    /// </summary>
    private SessionHeader ProcessHeader()
    {
      var header = myGlobalSection.TryReadHeader(SessionHeader.Read);
      if (header != null)
      {
        myPid = header.ProcessId;
        myLogger.Trace("Header received, pid: {0} flags: {1}", header.ProcessId, header.Flags);
        OnSessionHeader.Fire(header);
      }

      myLogger.Trace("ProcessHeader: no header received, waiting");
      return header;
    }

    private ReadRundownStatus ReadRundown()
    {
      // A missing rundown section counts as no events, so the rundown loop keeps polling it every
      // second.
      if (myRundownSection == null)
      {
        myLogger.Trace("myRundownSection == null");
        return ReadRundownStatus.NoEvents;
      }

      if (myRundownSection.HasDataToRead)
      {
        // Reads the event's type and timestamp from the section. Each payload constructor below
        // then reads its body from the same position, so the payload must be consumed before the
        // next event is read.
        var @event = new Event(myRundownSection);
        switch (@event.Type)
        {
          case EventType.ModuleLoadRundown:
            myEventsTarget.OnModuleLoad.Fire(@event.Timestamp, new ModuleLoad(myRundownSection));
            break;
          case EventType.MethodLoadRundown:
            myEventsTarget.OnMethodLoad.Fire(@event.Timestamp, new MethodLoad(myRundownSection));
            break;
          case EventType.MethodOffsetsRundown:
            myEventsTarget.OnMethodOffsets.Fire(@event.Timestamp, new MethodOffsets(myRundownSection));
            break;
          case EventType.InitRundown:
            myLogger.Verbose("InitRundown event arrived. Start reading rundown. on pid: {0}", myPid);
            // nothing to do for the moment
            break;
          case EventType.CompleteRundown:
            myLogger.Verbose("CompleteRundown event arrived. Stop processing rundown on pid: {0}", myPid);
            return ReadRundownStatus.Complete;
          // An expired rundown is treated like a completed one, so the runtime phase still
          // follows.
          case EventType.RundownExpired:
            myLogger.Warn("RundownExpired event arrived. Stop processing rundown on pid: {0}", myPid);
            return ReadRundownStatus.Complete;
          case EventType.Finished:
            myLogger.Verbose("StreamingFinished event arrived. Terminating streaming lifetime. on pid: {0}", myPid);
            return ReadRundownStatus.Finished;
          default:
            throw new ArgumentOutOfRangeException(nameof(EventType), $"unknown EventType: {@event.Type}");
        }

        return ReadRundownStatus.MoreEvents;
      }

      myLogger.Trace("No rundown events arrived on pid: {0}", myPid);
      return ReadRundownStatus.NoEvents;
    }

    /// <summary>
    /// Consumes the pending metadata event: the lookahead slot is cleared first and the payload is
    /// read from the metadata section. A TimerResolution event is stored for ReadRuntimeData rather
    /// than forwarded.
    /// </summary>
    private ReadRuntimeStatus ReadRuntimeMetadata(Event @event)
    {
      myLastRuntimeMetadataEvent = null;

      switch (@event.Type)
      {
        case EventType.TimerResolution:
          myTimerResolution = new TimerResolution(myRuntimeMetadataSection);
          break;
        case EventType.EventPipeSequencePoint:
          OnEventPipeSequencePoint.Fire(@event.Timestamp);
          break;
        case EventType.ModuleLoad:
          myEventsTarget.OnModuleLoad.Fire(@event.Timestamp, new ModuleLoad(myRuntimeMetadataSection));
          break;
        case EventType.MethodLoad:
          myEventsTarget.OnMethodLoad.Fire(@event.Timestamp, new MethodLoad(myRuntimeMetadataSection));
          break;
        case EventType.MethodOffsets:
          myEventsTarget.OnMethodOffsets.Fire(@event.Timestamp, new MethodOffsets(myRuntimeMetadataSection));
          break;
        case EventType.Finished:
          myLogger.Verbose("StreamingFinished event arrived. Terminating streaming lifetime. on pid: {0}", myPid);
          return ReadRuntimeStatus.Finished;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return ReadRuntimeStatus.MoreEvents;
    }

    private ReadRuntimeStatus ReadRuntimeData(Event @event)
    {
      // Data events need the timer resolution from the metadata stream. Because the merge picks
      // metadata only when it is strictly earlier, the TimerResolution event must carry a
      // timestamp below that of the first data event.
      if (!myTimerResolution.HasValue)
        throw new ApplicationException("Timer resolution is not received");

      // The converted time is passed only to the SQL command and ASP.NET Core decoders. The raw
      // timestamp is still used as the signal key.
      var timeSpan = myTimerResolution.Value.ToTimeSpan(@event.Timestamp);

      myLastRuntimeDataEvent = null;

      switch (@event.Type)
      {
        case EventType.GcAllocations:
          // Compound events read their payload and then their call stack from the same section, in
          // that order.
          myEventsTarget.OnCompoundAllocationTick.Fire(@event.Timestamp, new CompoundAllocationTick(new AllocationTick(myRuntimeDataSection, ref myBytesCache, ref myCharsCache), CallStack.Read(myRuntimeDataSection, ref myStackCachedArray)));
          break;

        case EventType.EfCoreSqlConnectionOpened:
          myEventsTarget.OnCompoundConnectionOpened.Fire(@event.Timestamp, new CompoundConnectionOpened(new ConnectionOpened(SqlProviderType.EfCore, myRuntimeDataSection, ref myBytesCache, ref myCharsCache), CallStack.Read(myRuntimeDataSection, ref myStackCachedArray)));
          break;
        case EventType.EfCoreSqlConnectionClosed:
          myEventsTarget.OnConnectionClosed.Fire(@event.Timestamp, new ConnectionClosed(myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.EfCoreSqlCommandExecuting:
          myEventsTarget.OnCompoundCommandExecuting.Fire(@event.Timestamp, new CompoundCommandExecuting(new CommandExecuting(SqlProviderType.EfCore, timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache), CallStack.Read(myRuntimeDataSection, ref myStackCachedArray)));
          break;
        case EventType.EfCoreSqlCommandExecuted:
          myEventsTarget.OnCommandExecuted.Fire(@event.Timestamp, CommandExecuted.ReadEfCore(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.EfCoreSqlCommandDataReaderDisposing:
          myEventsTarget.OnCommandDataReaderDisposing.Fire(@event.Timestamp, new CommandDataReaderDisposing(myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;

        case EventType.SqlClientSqlConnectionOpened:
          myEventsTarget.OnCompoundConnectionOpened.Fire(@event.Timestamp, new CompoundConnectionOpened(new ConnectionOpened(SqlProviderType.SqlClient, myRuntimeDataSection, ref myBytesCache, ref myCharsCache), CallStack.Read(myRuntimeDataSection, ref myStackCachedArray)));
          break;
        case EventType.SqlClientSqlConnectionClosed:
          myEventsTarget.OnConnectionClosed.Fire(@event.Timestamp, new ConnectionClosed(myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.SqlClientSqlCommandExecuting:
          myEventsTarget.OnCompoundCommandExecuting.Fire(@event.Timestamp, new CompoundCommandExecuting(new CommandExecuting(SqlProviderType.SqlClient, timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache), CallStack.Read(myRuntimeDataSection, ref myStackCachedArray)));
          break;
        case EventType.SqlClientSqlCommandExecuted:
          myEventsTarget.OnCommandExecuted.Fire(@event.Timestamp, CommandExecuted.ReadSqlClient(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.SqlClientSqlCommandDataReaderDisposing:
          myEventsTarget.OnCommandDataReaderDisposing.Fire(@event.Timestamp, new CommandDataReaderDisposing(myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;

        case EventType.AspNetCoreBeforeControllerActionMethod:
          myEventsTarget.OnAspBeforeEvent.Fire(@event.Timestamp, new AspBeforeEvent(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.AspNetCoreAfterControllerActionMethod:
          myEventsTarget.OnAfterControllerActionMethod.Fire(@event.Timestamp, new AfterControllerActionMethod(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.AspNetCoreBeforeHandlerMethod:
          myEventsTarget.OnAspBeforeEvent.Fire(@event.Timestamp, new AspBeforeEvent(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.AspNetCoreAfterHandlerMethod:
          myEventsTarget.OnAfterHandlerMethod.Fire(@event.Timestamp, new AfterHandlerMethod(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.AspNetCoreBeforeViewComponent:
          myEventsTarget.OnAspBeforeEvent.Fire(@event.Timestamp, new AspBeforeEvent(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;
        case EventType.AspNetCoreAfterViewComponent:
          myEventsTarget.OnAfterViewComponent.Fire(@event.Timestamp, new AfterViewComponent(timeSpan, myRuntimeDataSection, ref myBytesCache, ref myCharsCache));
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }

      return ReadRuntimeStatus.MoreEvents;
    }

    /// <summary>
    /// Debugger timestamps are taken directly as ticks, without the timer resolution. After each
    /// event the enumerator is advanced, so TryReadDebuggerEvent's HasCurrent check picks up the
    /// next one. The debugger's own Finished entry fires nothing and does not end runtime reading.
    /// </summary>
    private ReadRuntimeStatus ReadRuntimeDebugger(Event @event)
    {
      myLastRuntimeDebuggerEvent = null;

      var timeSpan = TimeSpan.FromTicks((long)@event.Timestamp);

      switch (@event.Type)
      {
        case EventType.DebuggerBreak:
          myEventsTarget.OnDebuggerBreak.Fire(@event.Timestamp, new DebuggerBreak(timeSpan));
          myRuntimeDebuggerSection.MoveNext(); // move to next event
          break;
        case EventType.DebuggerContinue:
          myEventsTarget.OnDebuggerContinue.Fire(@event.Timestamp, new DebuggerContinue(timeSpan));
          myRuntimeDebuggerSection.MoveNext(); // move to next event
          break;
        case EventType.Finished:
          myRuntimeDebuggerSection.MoveNext(); // move to next event, end of enumeration
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return ReadRuntimeStatus.MoreEvents;
    }

    /// <summary>
    /// Keeps at most one pending event per source (metadata, data, debugger), fills empty slots,
    /// and decodes whichever pending event is earliest. Each fill does nothing while its slot is
    /// occupied, so the repeated calls only retry sources that were empty at the first attempt.
    /// </summary>
    private ReadRuntimeStatus ReadRuntime()
    {
      void TryReadMetadataEvent()
      {
        if (myLastRuntimeMetadataEvent == null && myRuntimeMetadataSection.HasDataToRead) myLastRuntimeMetadataEvent = new Event(myRuntimeMetadataSection);
      }

      void TryReadDataEvent()
      {
        if (myLastRuntimeDataEvent == null && myRuntimeDataSection.HasDataToRead) myLastRuntimeDataEvent = new Event(myRuntimeDataSection);
      }

      void TryReadDebuggerEvent()
      {
        // The enumerator's current item is reused until ReadRuntimeDebugger advances it, so an
        // event is not skipped between calls.
        if (myLastRuntimeDebuggerEvent == null && (myRuntimeDebuggerSection.HasCurrent || myRuntimeDebuggerSection.MoveNext()))
          myLastRuntimeDebuggerEvent = myRuntimeDebuggerSection.Current;
      }

      TryReadMetadataEvent();
      TryReadDebuggerEvent();
      TryReadDataEvent();
      TryReadDebuggerEvent();
      TryReadMetadataEvent();

      // The merge works in two stages. With metadata at 50, data at 40 and debugger at 45, the
      // first stage picks data (50 < 40 fails) and the second picks data again (40 < 45). Ties go
      // to the second argument, so debugger wins ties against both others.
      TrySelectEarliest(myLastRuntimeMetadataEvent, ReadRuntimeMetadata, myLastRuntimeDataEvent, ReadRuntimeData, out var earliestEvent, out var earliestReadFn);
      if (TrySelectEarliest(earliestEvent, earliestReadFn, myLastRuntimeDebuggerEvent, ReadRuntimeDebugger, out var @event, out var readFn))
        return readFn(@event.Value);

      myLogger.Trace("No events arrived on pid: {0}", myPid);
      return ReadRuntimeStatus.NoEvents;
    }

    /// <summary>
    /// The first event is chosen only when it exists and the second is absent or strictly later.
    /// Otherwise the second is chosen if present. Returns false with nulls when neither exists.
    /// </summary>
    private static bool TrySelectEarliest(Event? firstEvent, Func<Event, ReadRuntimeStatus> firstReadFn,
                                          Event? secondEvent, Func<Event, ReadRuntimeStatus> secondReadFn,
                                          out Event? @event, out Func<Event, ReadRuntimeStatus> readFn)
    {
      if (
        firstEvent.HasValue
        && (
             !secondEvent.HasValue
             || (firstEvent.Value.Timestamp < secondEvent.Value.Timestamp)
           )
      )
      {
        @event = firstEvent;
        readFn = firstReadFn;
        return true;
      }

      if (secondEvent.HasValue)
      {
        @event = secondEvent;
        readFn = secondReadFn;
        return true;
      }

      @event = null;
      readFn = null;
      return false;
    }
    #endregion

    #region Sections access point

    /// <summary>
    /// Filled by CreateSectionEnumerators and bound to the data-access lifetime.
    /// </summary>
    private IStreamSection myRundownSection;
    private IStreamSection myRuntimeMetadataSection;
    private StreamChunkedRingBufferSection myRuntimeDataSection;
    private IStreamingSectionEnumerator<Event> myRuntimeDebuggerSection;

    #endregion

    #region events processing

    /// <summary>
    /// Lookahead slots holding an event whose header is already read but whose payload is not. Null
    /// means the source has nothing pending.
    /// </summary>
    private Event? myLastRuntimeMetadataEvent;
    private Event? myLastRuntimeDataEvent;
    private Event? myLastRuntimeDebuggerEvent;
    private TimerResolution? myTimerResolution;
    /// <summary>
    /// Initially the injected target, replaced by an ordering ClrEvents instance when the header
    /// reports unordered events.
    /// </summary>
    private IClrEvents myEventsTarget;

    #endregion
  }
}
