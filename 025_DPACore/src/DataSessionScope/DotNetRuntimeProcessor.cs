/*
 * Turns the .NET runtime event stream of one memory-mapped timeline section into CLR notifications
 * on IClrEvents. A SectionParserStreamReader holds the current event in its buffer. ProcessEvent
 * and ProcessEventsUntilOffset advance the reader and hand each event to ProcessCurrentEvent,
 * which switches on the event id. Garbage collection start, stop and heap statistics, and debugger
 * IPC start and end, are fired at once with the event tick. Allocation ticks and method offset
 * maps need a second event: allocation ticks wait in a dictionary for their stack walk, and method
 * loads and IL-to-native maps are paired through two single-slot fields, whichever of the pair
 * arrives first.
 */
using System;
using System.Collections.Generic;
using BeatyBit.Armature;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.DataCollector.Dal.V2;
using DPA.Core.DataCollector.Dal.V2.Microsoft_Windows_DotNETRuntime.V16;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.Metadata;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.Lifetimes;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.DataSessionScope
{
    /// <summary>
    /// Pairing state lives in instance fields and is updated in read order, so what fires depends
    /// on events passing through one instance in stream order.
    /// </summary>
    [UsedImplicitly]
    public class DotNetRuntimeProcessor : IEventsProcessor
    {
        private readonly IClrEvents myClrEvents;
        /// <summary>
        /// Allocation ticks keyed by the tick of their own event, waiting for a stack walk whose
        /// TargetTimeStamp equals that key. A second allocation event with the same tick overwrites
        /// the first. Entries leave only when a stack walk with that target timestamp arrives.
        /// </summary>
        private readonly Dictionary<ulong, AllocationTick> myAllocationTicks = new Dictionary<ulong, AllocationTick>();
        
        /// <summary>
        /// Last method load seen, kept for a later offset map with the same runtime id. It starts
        /// as the default record, with id 0 and index 0, and is not cleared after a match, so a
        /// later map with the same id pairs with it again.
        /// </summary>
        private MethodLoad myMethodLoad;
        /// <summary>
        /// Offset map whose method load has not been seen yet, held with managed index 0 until a
        /// load with the same runtime id fills the index in. Only one is kept, and a newer
        /// unmatched map replaces it.
        /// </summary>
        private UnresolvedMethodOffsets myUnresolvedMethodOffsets;
        /// <summary>
        /// Owns the read position in the section and the buffer holding the decoded current event.
        /// It is built on the lifetime passed to the constructor.
        /// </summary>
        private readonly SectionParserStreamReader<OneEventBuffer, Parser> myReader;
        private readonly ILogger myLogger;


        /// <summary>
        /// The section is injected by its timeline section type key. The session id is used only to
        /// name the sublogger.
        /// </summary>
        public DotNetRuntimeProcessor(IStreamingSections streamingSections, MediatorSessionId mediatorSessionId, 
            [NotNull] IClrEvents clrEvents,
            [Inject(TimelineSectionTypes.CustomAllocateSectionTypeDotNetRuntime)] IMemoryMappedSection section, Lifetime lifetime)
        {
            myClrEvents = clrEvents ?? throw new ArgumentNullException(nameof(clrEvents)); 
            myReader = new SectionParserStreamReader<OneEventBuffer, Parser>(lifetime, section);
            myLogger = ourLogger.GetSublogger(
                $"{nameof(DotNetRuntimeProcessor)}_{mediatorSessionId}");
        }

        /// <summary>
        /// Delegates to the reader, which decides whether a current event and its timestamp exist.
        /// </summary>
        public bool TryGetCurrentEventTimestamp(out ulong timestamp)
        {
            return myReader.TryGetTimestamp(out timestamp);
        }

        private void ProcessCurrentEvent()
        {
            // Traces every event id with its tick before dispatch, including ids that are ignored
            // or rejected below.
            myLogger.Trace($"{myReader.Buffer.EventId} {myReader.Buffer.SystemData.Tick}");
            switch (myReader.Buffer.EventId)
            {
                // The version 0 payload has no CLR instance id and no type, so instance 0, type id
                // 0 and an empty name are stored. Nothing fires until the matching stack walk.
                case EventId.GCAllocationTickId6:
                {
                    var allocationTick = new AllocationTick(0,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId6.AllocationAmount,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId6.AllocationKind,
                        0, string.Empty);

                    myAllocationTicks[myReader.Buffer.SystemData.Tick] = allocationTick;
                    break;
                }
                
                // V1 adds the CLR instance id, but type id and name are still absent and are
                // stored as 0 and empty.
                case EventId.GCAllocationTickId21:
                {
                    var allocationTick = new AllocationTick(
                        myReader.Buffer.GarbageCollectionGCAllocationTickId21V1.ClrInstanceID,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId21V1.AllocationAmount,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId21V1.AllocationKind,
                        0, string.Empty);

                    myAllocationTicks[myReader.Buffer.SystemData.Tick] = allocationTick;
                    break;
                }

                // V2 carries the type id and type name, so the tick is stored with every field
                // filled.
                case EventId.GCAllocationTickId22:
                {
                    var allocationTick = new AllocationTick(
                        myReader.Buffer.GarbageCollectionGCAllocationTickId22V2.ClrInstanceID,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId22V2.AllocationAmount,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId22V2.AllocationKind,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId22V2.TypeID,
                        myReader.Buffer.GarbageCollectionGCAllocationTickId22V2.TypeName);

                    myAllocationTicks[myReader.Buffer.SystemData.Tick] = allocationTick;
                    break;
                }        
                
                // Fired immediately with the event tick. Payload values are narrowed to int and
                // the last argument is passed as 0.
                case EventId.GarbageCollectionStartId1:
                {
                    myClrEvents.OnGcStart.Fire(myReader.Buffer.SystemData.Tick, new GcStart((int)myReader.Buffer.GarbageCollectionStartId1V1.Count, 
                        (int)myReader.Buffer.GarbageCollectionStartId1V1.Depth, (int)myReader.Buffer.GarbageCollectionStartId1V1.Reason, 
                        (int)myReader.Buffer.GarbageCollectionStartId1V1.Type, 0));
                    break;
                }

                case EventId.GarbageCollectionStopId2:
                {
                    // Fired immediately with only the collection count; the second argument is 0.
                    myClrEvents.OnGcStop.Fire(myReader.Buffer.SystemData.Tick, new GcStop((int)myReader.Buffer.GarbageCollectionStopId2.Count, 0));
                    break;
                }
                    
                // Id18 has no CLR instance id and no fifth generation size, so both are passed as
                // 0. Id19 adds the instance id, and Id20 also supplies the fifth size.
                case EventId.GarbageCollectionGCHeapStatsId18:
                {
                    myClrEvents.OnGcHeapStat.Fire(myReader.Buffer.SystemData.Tick, new GcHeapStat(0, 
                        myReader.Buffer.GarbageCollectionGCHeapStatsId18.GenerationSize0,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId18.GenerationSize1,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId18.GenerationSize2,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId18.GenerationSize3, 0));
                    break;
                }

                case EventId.GarbageCollectionGCHeapStatsId19:
                {
                    myClrEvents.OnGcHeapStat.Fire(myReader.Buffer.SystemData.Tick, new GcHeapStat(myReader.Buffer.GarbageCollectionGCHeapStatsId19V1.ClrInstanceID, 
                        myReader.Buffer.GarbageCollectionGCHeapStatsId19V1.GenerationSize0,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId19V1.GenerationSize1,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId19V1.GenerationSize2,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId19V1.GenerationSize3, 0));
                    break;
                }

                case EventId.GarbageCollectionGCHeapStatsId20:
                {
                    myClrEvents.OnGcHeapStat.Fire(myReader.Buffer.SystemData.Tick, new GcHeapStat(myReader.Buffer.GarbageCollectionGCHeapStatsId20V2.ClrInstanceID, 
                        myReader.Buffer.GarbageCollectionGCHeapStatsId20V2.GenerationSize0,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId20V2.GenerationSize1,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId20V2.GenerationSize2,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId20V2.GenerationSize3,
                        myReader.Buffer.GarbageCollectionGCHeapStatsId20V2.GenerationSize4));
                    break;
                }
                    

                case EventId.Microsoft_Windows_DotNETRuntime_StackWalk:
                {
                    var stackwalk = myReader.Buffer.StackWalk;

                    // uint.MaxValue in CallTreePtr marks a walk with no call tree node, and such a
                    // walk fires nothing. Example: an allocation tick at tick 5000 is stored. A
                    // stack walk with TargetTimeStamp 5000 and a valid pointer then fires it, with
                    // the walk's own tick and the node index.
                    if (stackwalk.CallTreePtr != uint.MaxValue &&
                        myAllocationTicks.TryGetValue(stackwalk.TargetTimeStamp, out var allocationTick))
                    {
                        var resultNode = new EventWithCallstack<AllocationTick>(allocationTick, CallTreeNode.GetNodeIndex(stackwalk.CallTreePtr));
                        myClrEvents.OnAllocationTickWithCallstack.Fire(myReader.Buffer.SystemData.Tick, resultNode);
                    }
                    // Removed whether or not anything fired, so a walk without a pointer still
                    // drops the pending tick for its target timestamp.
                    myAllocationTicks.Remove(stackwalk.TargetTimeStamp);
                    break;
                }

                case EventId.CLR_MethodLoadVerbose13:
                {
                    // The managed method index comes from the FunctionUID built from the event's
                    // ModuleID value, truncated to int.
                    var functionUid = FunctionUID.Create(myReader.Buffer.CLRMethodMethodLoadVerboseId13.ModuleID);

                    int managedMethodIndex = (int)functionUid.Index;
                    
                    myLogger.Trace($"CLRMethodMethodLoadVerboseId13: {myReader.Buffer.CLRMethodMethodLoadVerboseId13.MethodID} -> {managedMethodIndex}");

                    // If an offset map for this runtime method id arrived first, it is completed
                    // with the index now known and fired. Otherwise this load is remembered for a
                    // later map. The pending map is not cleared after firing.
                    if (myUnresolvedMethodOffsets.RuntimeMethodId == myReader.Buffer.CLRMethodMethodLoadVerboseId13.MethodID)
                    {
                        myClrEvents.OnMethodOffsets.Fire(myUnresolvedMethodOffsets.MethodOffsets with { ManagedMethodIndex = managedMethodIndex });
                    }
                    else
                    {
                        myMethodLoad = new MethodLoad(myReader.Buffer.CLRMethodMethodLoadVerboseId13.MethodID, managedMethodIndex);
                    }
                    break;
                }

                case EventId.CLR_MethodDCStart:
                {
                    // The DCStart case reads its payload through the Id15 IL-to-native map view of
                    // the buffer.
                    var runtimeMethodId = myReader.Buffer.CLRMethodMethodILToNativeMapId15.MethodID;
                    
                    myLogger.Trace($"CLRMethodRundownMethodDCStartILToNativeMapId1: {runtimeMethodId}");

                    // A load already seen with the same id supplies the index, and the map fires
                    // now, with offsets narrowed to int element by element. Otherwise the map is
                    // parked with index 0 in the unresolved slot, replacing any earlier map.
                    if (myMethodLoad.RuntimeMethodId == runtimeMethodId)
                    {
                        myClrEvents.OnMethodOffsets.Fire(new MethodOffsets(myMethodLoad.ManagedMethodIndex, 
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId15.ILOffsets, item => (int)item),
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId15.NativeOffsets, item => (int)item)));
                    }
                    else
                    {
                        myUnresolvedMethodOffsets = new UnresolvedMethodOffsets(runtimeMethodId,
                            new MethodOffsets(0,
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId15.ILOffsets, item => (int)item),
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId15.NativeOffsets, item => (int)item)));
                    }
                    break;
                }   
                
                case EventId.CLR_MethodJitting:
                {
                    // Same pairing as the DCStart case, reading the V1 Id16 payload instead.
                    var runtimeMethodId = myReader.Buffer.CLRMethodMethodILToNativeMapId16V1.MethodID;
                    
                    myLogger.Trace($"CLRMethodMethodILToNativeMapId16V1: {runtimeMethodId}");

                    if (myMethodLoad.RuntimeMethodId == runtimeMethodId)
                    {
                        myClrEvents.OnMethodOffsets.Fire(new MethodOffsets(myMethodLoad.ManagedMethodIndex, 
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId16V1.ILOffsets, item => (int)item), 
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId16V1.NativeOffsets, item => (int)item)));
                    }
                    else
                    {
                        myUnresolvedMethodOffsets = new UnresolvedMethodOffsets(runtimeMethodId,
                            new MethodOffsets(0,
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId16V1.ILOffsets, item => (int)item),
                            Array.ConvertAll(myReader.Buffer.CLRMethodMethodILToNativeMapId16V1.NativeOffsets, item => (int)item)));
                    }
                    break;
                }

                case EventId.CLR_DebugIPCEventStart:
                {
                    // Start and end carry the thread id from the event's system data, not from a
                    // payload field.
                    myClrEvents.OnDebugIpcStart.Fire(myReader.Buffer.SystemData.Tick, new DebugIpcStart(myReader.Buffer.SystemData.ThreadId));
                    break;
                }

                case EventId.CLR_DebugIPCEventEnd:
                {
                    myClrEvents.OnDebugIpcStop.Fire(myReader.Buffer.SystemData.Tick, new DebugIpcStop(myReader.Buffer.SystemData.ThreadId));
                    break;
                }
                
                // Known events with no consumer are read and dropped without firing.
                case EventId.GarbageCollectionCreateSegmentId3:
                case EventId.GarbageCollectionFreeSegmentId4:
                case EventId.GarbageCollectionEndId5:
                case EventId.GarbageCollectionPinObjectAtGCTimeId8:
                case EventId.GarbageCollectionSuspendEEStartId9:
                case EventId.GarbageCollectionSuspendEEEndId10:
                case EventId.GarbageCollectionRestartEEEndId11:
                case EventId.GarbageCollectionHeapSurvivalAndMovementId12:
                case EventId.CLR_MethodUnloadVerboseId14:
                case EventId.GarbageCollectionFinalizeObjectId17:
                    break;
                // Any other id throws out of ProcessEvent or ProcessEventsUntilOffset. In
                // ProcessEvent the reader is then not advanced past the rejected event.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Shared logger used for the warning in ProcessEventsUntilOffset. Per-event traces go to
        /// the per-session sublogger instead.
        /// </summary>
        private static readonly ILogger ourLogger = Logger.GetLogger<DotNetRuntimeProcessor>();

        public TimelineSectionTypes SectionType =>
            myReader.Type;

        /// <summary>
        /// Handles the event already in the buffer, then advances. The result of the read is
        /// ignored here.
        /// </summary>
        public void ProcessEvent()
        {
            ProcessCurrentEvent();
            myReader.TryReadNextEvent();
        }

        /// <summary>
        /// Reads before processing, the reverse order of ProcessEvent, and loops while the reader's
        /// offset is below the requested one. Example: at offset 100, asked for 300, it reads and
        /// processes events until the offset is 300 or more. If no event can be read first, it logs
        /// a warning and returns the tick still in the buffer.
        /// </summary>
        public ulong ProcessEventsUntilOffset(ulong offset)
        {
            while (myReader.Offset < offset)
            {
                if (!myReader.TryReadNextEvent())
                {
                    ourLogger.Warn($"no events. Current offset: {myReader.Offset}, requested offset {offset}");
                    return myReader.Buffer.SystemData.Tick;
                }

                ProcessCurrentEvent();
            }
            // The tick of the last event read, which is the event that moved the offset to or past
            // the requested one.
            return myReader.Buffer.SystemData.Tick;
        }
        /// <summary>
        /// Record structs compare by value. Their default values hold id 0, which is the starting
        /// state of both pairing slots.
        /// </summary>
        private record struct MethodLoad(ulong RuntimeMethodId, int ManagedMethodIndex){}
        private record struct UnresolvedMethodOffsets(ulong RuntimeMethodId, MethodOffsets MethodOffsets){}
    }
}
