/*
 * Decodes one serialized .NET runtime event record into a caller-supplied OneEventBuffer.
 * ProcessEvent first reads the SystemData header, takes the event id from its low byte, and then
 * reads the payload for that id into the one buffer field reserved for it. Fixed-layout payloads
 * are read as whole structs in a single call. Variable-length ones (allocation ticks with type
 * names, IL-to-native maps, exception strings, contention records that depend on pointer width)
 * are read field by field in the order they were written. The parser never clears the other
 * fields, so a consumer should read only the field that matches EventId.
 */
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;

namespace DPA.Core.DataCollector.Dal.V2.Microsoft_Windows_DotNETRuntime.V16
{
    /// <summary>
    /// Reusable holder with one slot per payload type. SystemData and StackWalk are inherited from
    /// BufferBase. After ProcessEvent, only the header and the slot chosen by EventId describe the
    /// current record; the other slots may still hold data from earlier records.
    /// </summary>
    public class OneEventBuffer : BufferBase
    {
        public GarbageCollectionStartId1V1 GarbageCollectionStartId1V1;
        public GarbageCollectionGCAllocationTickId6 GarbageCollectionGCAllocationTickId6;
        public GarbageCollectionGCAllocationTickId7V2 GarbageCollectionGCAllocationTickId7V2;
        public GarbageCollectionGCAllocationTickId21V1 GarbageCollectionGCAllocationTickId21V1;
        public GarbageCollectionGCAllocationTickId22V2 GarbageCollectionGCAllocationTickId22V2;
        public CLRMethodMethodLoadVerboseId13 CLRMethodMethodLoadVerboseId13;
        public CLRMethodMethodJittingStartedId14 CLRMethodMethodJittingStartedId14;
        public CLRMethodMethodILToNativeMapId15 CLRMethodMethodILToNativeMapId15;
        public CLRMethodMethodILToNativeMapId16V1 CLRMethodMethodILToNativeMapId16V1;
        public GarbageCollectionStopId2 GarbageCollectionStopId2;
        public DebugIPCEventStartId23 DebugIPCEventStartId23;
        public DebugIPCEventStopId24 DebugIPCEventStopId24;
        public GarbageCollectionGCHeapStatsId18 GarbageCollectionGCHeapStatsId18;
        public GarbageCollectionGCHeapStatsId19V1 GarbageCollectionGCHeapStatsId19V1;
        public GarbageCollectionGCHeapStatsId20V2 GarbageCollectionGCHeapStatsId20V2;
        public ExceptionStartId9V1 ExceptionStartId9V1;
        public ContentionStartId17V2 ContentionStartId17V2;
        public GarbageCollectionGCSuspendEEBeginId4 GarbageCollectionGCSuspendEEBeginId4;
        public GarbageCollectionGCSuspendEEBeginId5V1 GarbageCollectionGCSuspendEEBeginId5V1;

        /// <summary>
        /// The raw id is cast to byte before the enum conversion, so only its low 8 bits select the
        /// event. For example, a raw value of 0x0115 maps to 0x15.
        /// </summary>
        public EventId EventId { get { return (EventId)(byte)SystemData.EventId; } }
    }

    public class Parser : IParser<OneEventBuffer>
    {
        /// <summary>
        /// Each case must consume exactly the bytes of its payload, in the writer's order. Reading
        /// more or fewer bytes would leave the reader misaligned for the next record.
        /// </summary>
        public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
        {
            // The header has to be read first because it supplies the id that the switch
            // dispatches on.
            buffer.SystemData = contentReader.ReadUnaligned<SystemData>();
            switch (buffer.EventId)
            {
                // Stack samples share the id space with runtime events and fill the inherited
                // StackWalk slot.
                case EventId.StackWalk:
                    buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
                    break;

                case EventId.GarbageCollection_GCStart_1_V1:
                    buffer.GarbageCollectionStartId1V1 = contentReader.ReadUnaligned<GarbageCollectionStartId1V1>();
                    break;
                case EventId.GarbageCollection_GCAllocationTick_6:
                    buffer.GarbageCollectionGCAllocationTickId6 = contentReader.ReadUnaligned<GarbageCollectionGCAllocationTickId6>();
                    break;
                case EventId.GarbageCollection_GCAllocationTick_7_V1:
                {
                    // The size prefix gives the payload length in bytes. After the two 4-byte
                    // fields, the remainder is the byte budget for the UTF-16 type name. For
                    // example, a size of 30 leaves 22 bytes, or at most 11 characters before a
                    // terminator.
                    int size = StreamContentReaderEx.ReadSize(contentReader);
                    uint allocSize = contentReader.ReadUnaligned<uint>();
                    uint kind = contentReader.ReadUnaligned<uint>();
                    string typeName = contentReader.ReadUnicodeStringUntilNullOrEnd(size - 4 - 4);
                    buffer.GarbageCollectionGCAllocationTickId7V2 = new GarbageCollectionGCAllocationTickId7V2
                    {
                        AllocationAmount = allocSize,
                        AllocationKind = kind,
                        TypeName = typeName
                    };
                    break;
                }
                case EventId.GarbageCollection_GCAllocationTick_21_V1:
                    buffer.GarbageCollectionGCAllocationTickId21V1 = contentReader.ReadUnaligned<GarbageCollectionGCAllocationTickId21V1>();
                    break;
                case EventId.GarbageCollection_GCAllocationTick_22_V2:
                {
                    // A pointer-width byte comes before the size prefix. It decides whether TypeID
                    // takes 4 or 8 bytes and how much is left for the name. For example, with size
                    // 40 and ptrSize 8, the name gets 40-4-4-2-8 = 22 bytes.
                    byte ptrSize = contentReader.ReadUnaligned<byte>();
                    int size = StreamContentReaderEx.ReadSize(contentReader);
                    uint allocSize = contentReader.ReadUnaligned<uint>();
                    uint kind = contentReader.ReadUnaligned<uint>();
                    ushort clrInstanceId = contentReader.ReadUnaligned<ushort>();
                    // A 4-byte id is widened to ulong so that both widths are stored in the same
                    // field.
                    ulong typeID = ptrSize == 4 ? contentReader.ReadUnaligned<uint>(): contentReader.ReadUnaligned<ulong>();
                    string typeName = contentReader.ReadUnicodeStringUntilNullOrEnd(size - 4 - 4 - 2 - ptrSize);
                    buffer.GarbageCollectionGCAllocationTickId22V2 = new GarbageCollectionGCAllocationTickId22V2
                    {
                        AllocationAmount = allocSize,
                        AllocationKind = kind,
                        ClrInstanceID = clrInstanceId,
                        TypeID = typeID,
                        TypeName = typeName
                    };
                    break;
                }
                    
                case EventId.CLR_Method_MethodLoadVerbose_13:
                    buffer.CLRMethodMethodLoadVerboseId13 = contentReader.ReadUnaligned<CLRMethodMethodLoadVerboseId13>();
                    break;
                case EventId.CLR_Method_MethodJittingStarted_14:
                    buffer.CLRMethodMethodJittingStartedId14 = contentReader.ReadUnaligned<CLRMethodMethodJittingStartedId14>();
                    break;
                case EventId.CLR_Method_MethodILToNativeMap_15:
                {
                    // The size value is read only to advance past it. The payload length follows
                    // from count instead: the IL offsets come first, then the native offsets, with
                    // count uints each. A count of 3 means 24 bytes of offsets, and a count of 0
                    // gives two empty arrays.
                    StreamContentReaderEx.ReadSize(contentReader);
                    ulong methodId = contentReader.ReadUnaligned<ulong>();
                    ulong reJITID = contentReader.ReadUnaligned<ulong>();
                    byte methodExtent = contentReader.ReadUnaligned<byte>();
                    ushort count = contentReader.ReadUnaligned<ushort>();
                    uint[] iLOffsets = new uint[count];
                    for (int i = 0; i < count; i++)
                        iLOffsets[i] = contentReader.ReadUnaligned<uint>();
                    uint[] nativeOffsets = new uint[count];
                    for (int i = 0; i < count; i++)
                        nativeOffsets[i] = contentReader.ReadUnaligned<uint>();
                    ushort clrInstanceId = contentReader.ReadUnaligned<ushort>();
                    buffer.CLRMethodMethodILToNativeMapId15 = new CLRMethodMethodILToNativeMapId15
                    {
                        MethodID = methodId,
                        ReJITID = reJITID,
                        MethodExtent = methodExtent,
                        CountOfMapEntries = count,
                        ILOffsets = iLOffsets,
                        NativeOffsets = nativeOffsets,
                        ClrInstanceID = clrInstanceId,
                    };
                    break;
                }
                case EventId.CLR_Method_MethodILToNativeMap_16_V1:
                {
                    // Same layout as the case above, plus a trailing 8-byte ILVersionID after
                    // ClrInstanceID.
                    StreamContentReaderEx.ReadSize(contentReader);
                    ulong methodId = contentReader.ReadUnaligned<ulong>();
                    ulong reJITID = contentReader.ReadUnaligned<ulong>();
                    byte methodExtent = contentReader.ReadUnaligned<byte>();
                    ushort count = contentReader.ReadUnaligned<ushort>();
                    uint[] iLOffsets = new uint[count];
                    for (int i = 0; i < count; i++)
                        iLOffsets[i] = contentReader.ReadUnaligned<uint>();
                    uint[] nativeOffsets = new uint[count];
                    for (int i = 0; i < count; i++)
                        nativeOffsets[i] = contentReader.ReadUnaligned<uint>();
                    ushort clrInstanceId = contentReader.ReadUnaligned<ushort>();
                    ulong ilVersionId = contentReader.ReadUnaligned<ulong>();
                    buffer.CLRMethodMethodILToNativeMapId16V1 = new CLRMethodMethodILToNativeMapId16V1
                    {
                        MethodID = methodId,
                        ReJITID = reJITID,
                        MethodExtent = methodExtent,
                        CountOfMapEntries = count,
                        ILOffsets = iLOffsets,
                        NativeOffsets = nativeOffsets,
                        ClrInstanceID = clrInstanceId,
                        ILVersionID = ilVersionId,
                    };
                    break;
                }

                case EventId.GarbageCollection_GCStop_2:
                    buffer.GarbageCollectionStopId2 = contentReader.ReadUnaligned<GarbageCollectionStopId2>();
                    break;
                case EventId.Debug_IPCEvent_Start_23:
                    buffer.DebugIPCEventStartId23 = contentReader.ReadUnaligned<DebugIPCEventStartId23>();
                    break;
                case EventId.Debug_IPCEvent_Stop_24:
                    buffer.DebugIPCEventStopId24 = contentReader.ReadUnaligned<DebugIPCEventStopId24>();
                    break;
                case EventId.GarbageCollection_GCHeapStats_18:
                    buffer.GarbageCollectionGCHeapStatsId18 = contentReader.ReadUnaligned<GarbageCollectionGCHeapStatsId18>();
                    break;
                case EventId.GarbageCollection_GCHeapStats_19:
                    buffer.GarbageCollectionGCHeapStatsId19V1 = contentReader.ReadUnaligned<GarbageCollectionGCHeapStatsId19V1>();
                    break;
                case EventId.GarbageCollection_GCHeapStats_20_V1:
                    buffer.GarbageCollectionGCHeapStatsId20V2 = contentReader.ReadUnaligned<GarbageCollectionGCHeapStatsId20V2>();
                    break;
                case EventId.Exception_Start_9_V1:
                {
                    int size = StreamContentReaderEx.ReadSize(contentReader);
                    // The type name is given the whole payload as its budget and stops at its null
                    // terminator. The message then gets what remains. For example, with size 100
                    // and a 16-character type name, (16+1)*2 = 34 bytes are subtracted, leaving 66
                    // bytes.
                    string exceptionType = contentReader.ReadUnicodeStringUntilNullOrEnd(size);
                    string exceptionMessage = contentReader.ReadUnicodeStringUntilNullOrEnd(size - (exceptionType.Length + 1) * 2);
                    buffer.ExceptionStartId9V1 = new ExceptionStartId9V1
                    {
                        ExceptionType = exceptionType,
                        ExceptionMessage = exceptionMessage
                    };
                    break;
                }
                case EventId.Contention_Start_17_V1:
                {
                    // With a pointer width of 4, the 32-bit layout is read and converted by
                    // ToPTR64, so the buffer holds a single 64-bit shape. Any other width value is
                    // read as the 64-bit layout.
                    var ptrSize = contentReader.ReadUnaligned<byte>();
                    if (ptrSize == 4)
                    {
                        var value32 = contentReader.ReadUnaligned<ContentionStartId17V2PTR32>();
                        buffer.ContentionStartId17V2 = ContentionStartId17V2PTR32.ToPTR64(value32);
                    }
                    else
                    {
                        buffer.ContentionStartId17V2 = contentReader.ReadUnaligned<ContentionStartId17V2>();
                    }

                    break;
                }
                case EventId.GarbageCollection_GCSuspendEEStart_4:
                    buffer.GarbageCollectionGCSuspendEEBeginId4 = contentReader.ReadUnaligned<GarbageCollectionGCSuspendEEBeginId4>();
                    break;
                case EventId.GarbageCollection_GCSuspendEEStart_5_V1:
                    buffer.GarbageCollectionGCSuspendEEBeginId5V1 = contentReader.ReadUnaligned<GarbageCollectionGCSuspendEEBeginId5V1>();
                    break;

                // These ids carry no payload that is read here. After the header, the buffer is
                // left unchanged.
                case EventId.GarbageCollection_GCSuspendEEStop_3:
                case EventId.GarbageCollection_GCSuspendEEStop_8:
                case EventId.GarbageCollection_GCStart_10:
                case EventId.Contention_Start_11:
                case EventId.Exception_Start_12:
                    break;

                // Unknown ids throw, but only after SystemData has already been read and stored in
                // the buffer.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
