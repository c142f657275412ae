/*
 * Turns runtime method rundown events from a memory-mapped section into method offset
 * notifications, which are fired on the injected CLR events. ReadEvents drains the section in
 * batches of up to EventsPerTask, and ReadEvent consumes one event per call. A method start event
 * and its IL-to-native map event are paired by runtime method id in either order: whichever
 * arrives first is kept in a field until its partner arrives. The collector stops on
 * CompleteRundown or when the section has no more events.
 */
#nullable enable
using System;
using System.Threading;
using BeatyBit.Armature;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.DataCollector.Dal.V2;
using DPA.Core.DataCollector.Dal.V2.Microsoft_Windows_DotNETRuntimeRundown.V16;
using DPA.Core.Session;
using DPA.Core.Session.Impl;
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.Metadata;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using static JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntimeRundown.V16.EventId;

namespace DPA.Core.DataSessionScope
{
  [UsedImplicitly]
  public class DotNetRundownProcessor
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<DotNetRundownProcessor>();

    private readonly IClrEvents myClrEvents;

    /// <summary>
    /// The most recent method start whose map has not arrived yet. Each new start replaces it, and
    /// a match does not clear it, so a later map with the same id pairs with it again.
    /// </summary>
    private MethodLoad myMethodLoad;
    /// <summary>
    /// The most recent map that arrived before its method start, held with index 0. As with
    /// myMethodLoad, a new map replaces it and a match does not clear it.
    /// </summary>
    private UnresolvedMethodOffsets myUnresolvedMethodOffsets;
    /// <summary>
    /// Caps the events handled per ReadEvents call. For example, 2500 pending events with no
    /// CompleteRundown take three calls: MoreEvents, MoreEvents, then NoEvents after the last 500.
    /// </summary>
    private const int EventsPerTask = 1000;
    private readonly SectionParserStreamReader<OneEventBuffer, Parser> myReader;
    private readonly ILogger myLogger;

    public DotNetRundownProcessor(MediatorSessionId mediatorSessionId, [NotNull] IClrEvents clrEvents,
                                  [Inject(TimelineSectionTypes.SdrClr)] IMemoryMappedSection section,
                                  Lifetime lifetime)
    {
      // The reader is tied to the lifetime, and the sublogger name carries the session id so each
      // session's trace output can be told apart.
      myClrEvents = clrEvents ?? throw new ArgumentNullException(nameof(clrEvents));
      myReader = new SectionParserStreamReader<OneEventBuffer, Parser>(lifetime : lifetime, section : section);
      myLogger = ourLogger.GetSublogger($"ClrDataProvider_{mediatorSessionId}");
    }

    /// <summary>
    /// Returns MoreEvents when the batch cap is reached or cancellation is seen, so the caller
    /// should call again. NoEvents and Finished end the batch at once. An unknown event id throws
    /// out of this method.
    /// </summary>
    public SectionReadStatus ReadEvents(CancellationToken cancellationToken)
    {
      // Cancellation is checked before each event, so an event already being read is finished
      // before the method returns.
      for (var i = 0; i < EventsPerTask && cancellationToken.IsCancellationRequested == false; ++i)
      {
        switch (ReadEvent())
        {
          case SectionReadStatus.NoEvents:
            return SectionReadStatus.NoEvents;

          case SectionReadStatus.Finished:
            return SectionReadStatus.Finished;
        }
      }

      return SectionReadStatus.MoreEvents;
    }

    private SectionReadStatus ReadEvent()
    {
      // Every case returns or throws, so this loop handles at most one event. It only falls
      // through when the reader has nothing left.
      while (myReader.TryReadNextEvent())
      {
        ourLogger.Trace($"Buffer Event Id is {myReader.Buffer.EventId}");
        switch (myReader.Buffer.EventId)
        {
          // None and InitRundown change no state, so the batch simply continues.
          case None:
            return SectionReadStatus.MoreEvents;

          case CompleteRundown:
            myLogger.Trace("CompleteRundown event arrived. Stop processing rundown");
            return SectionReadStatus.Finished;

          case InitRundown:
            myLogger.Trace("InitRundown event arrived. Start reading rundown");
            return SectionReadStatus.MoreEvents;

          case MethodIdDCStart:
            // The index comes from the event's ModuleID through FunctionUID.Create and is cast to
            // int.
            var k = (int)FunctionUID.Create(myReader.Buffer.CLRMethodRundownMethodDCStartVerboseId3.ModuleID).Index;
            myLogger.Trace($"CLRMethodRundownMethodDCStartVerboseId3: {myReader.Buffer.CLRMethodRundownMethodDCStartVerboseId3.MethodID} -> {k}");
            // If the map for this method already arrived, it is completed with this index and
            // fired, and no pending load is stored.
            if (myUnresolvedMethodOffsets.RuntimeMethodId ==
                myReader.Buffer.CLRMethodRundownMethodDCStartVerboseId3.MethodID)
            {
              myClrEvents.OnMethodOffsets.Fire(myUnresolvedMethodOffsets.MethodOffsets with { ManagedMethodIndex = k });
              return SectionReadStatus.MoreEvents;
            }

            // Otherwise this start waits for a later map event with the same MethodID.
            myMethodLoad = new MethodLoad(myReader.Buffer.CLRMethodRundownMethodDCStartVerboseId3.MethodID, k);
            return SectionReadStatus.MoreEvents;

          case MethodIdDCStartILToNativeMapId1:
            var methodId1 = myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId1.MethodID;
            myLogger.Trace($"CLRMethodRundownMethodDCStartILToNativeMapId1: {methodId1}");
            // If the map matches the pending start, the offsets are fired at once with that
            // start's index.
            if (myMethodLoad.RuntimeMethodId == methodId1)
            {
              myClrEvents.OnMethodOffsets.Fire(new MethodOffsets(
                                                 myMethodLoad.ManagedMethodIndex,
                                                 Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId1.ILOffsets, item => (Int32 /* required for proper Converter matching */)item),
                                                 Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId1.NativeOffsets, item => (Int32 /* required for proper Converter matching */)item)));
              return SectionReadStatus.MoreEvents;
            }

            // Otherwise the offsets wait with index 0 until a start event with this id supplies
            // the real index.
            myUnresolvedMethodOffsets = new UnresolvedMethodOffsets(
              methodId1,
              new MethodOffsets(
                0,
                Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId1.ILOffsets, item => (Int32 /* required for proper Converter matching */)item),
                Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId1.NativeOffsets, item => (Int32 /* required for proper Converter matching */)item)));
            return SectionReadStatus.MoreEvents;

          // Handled in the same way as the Id1 map event, only reading the V2 payload fields.
          case MethodIdDCStartILToNativeMapId2V1:
            var methodId2 = myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId2V1.MethodID;
            myLogger.Trace($"CLRMethodRundownMethodDCStartILToNativeMapId2V1: {methodId2}");
            if (myMethodLoad.RuntimeMethodId == methodId2)
            {
              myClrEvents.OnMethodOffsets.Fire(new MethodOffsets(
                                                 myMethodLoad.ManagedMethodIndex,
                                                 Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId2V1.ILOffsets, item => (Int32 /* required for proper Converter matching */)item),
                                                 Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId2V1.NativeOffsets, item => (Int32 /* required for proper Converter matching */)item)));
              return SectionReadStatus.MoreEvents;
            }

            myUnresolvedMethodOffsets = new UnresolvedMethodOffsets(
              methodId2,
              new MethodOffsets(
                0,
                Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId2V1.ILOffsets, item => (Int32 /* required for proper Converter matching */)item),
                Array.ConvertAll(myReader.Buffer.CLRMethodRundownMethodDCStartILToNativeMapId2V1.NativeOffsets, item => (Int32 /* required for proper Converter matching */)item)));
            return SectionReadStatus.MoreEvents;

          // Any event id not listed above throws, which ends the current ReadEvents call with an
          // exception.
          default:
            throw new ArgumentOutOfRangeException();
        }
      }

      // When the reader is exhausted, the result is NoEvents, not Finished, so the caller can poll
      // again later.
      myLogger.Trace("No events arrived");
      return SectionReadStatus.NoEvents;
    }

    /// <summary>
    /// Pairs a runtime method id with the index that is used when offsets are fired.
    /// </summary>
    private record struct MethodLoad(ulong RuntimeMethodId, int ManagedMethodIndex);

    /// <summary>
    /// Holds offsets whose ManagedMethodIndex is still 0 until the matching start event supplies
    /// the index.
    /// </summary>
    private record struct UnresolvedMethodOffsets(ulong RuntimeMethodId, MethodOffsets MethodOffsets);
  }
}
