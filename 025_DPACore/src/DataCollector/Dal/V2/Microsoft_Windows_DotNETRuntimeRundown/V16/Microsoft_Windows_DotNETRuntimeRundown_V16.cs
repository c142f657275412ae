/*
 * Decodes one record from the .NET runtime rundown provider using the same header-then-payload
 * scheme. The event id is the low byte of SystemData.EventId, and the payload is read into the
 * matching OneEventBuffer slot. Method verbose rundown is read as a single struct. The two
 * IL-to-native map variants are read field by field, because their offset arrays vary in length.
 * GC rundown and exception catch ids consume only the header, and any other id throws.
 */
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntimeRundown.V16;
using JetBrains.Common.Util.MemoryMappedStorage;

namespace DPA.Core.DataCollector.Dal.V2.Microsoft_Windows_DotNETRuntimeRundown.V16
{
    /// <summary>
    /// Like the runtime buffer, only the header and the slot that matches EventId describe the
    /// current record after parsing.
    /// </summary>
    public class OneEventBuffer : BufferBase
    {
        public CLRMethodRundownMethodDCStartVerboseId3 CLRMethodRundownMethodDCStartVerboseId3;
        public CLRMethodRundownMethodDCStartILToNativeMapId1 CLRMethodRundownMethodDCStartILToNativeMapId1;
        public CLRMethodRundownMethodDCStartILToNativeMapId2V1 CLRMethodRundownMethodDCStartILToNativeMapId2V1;

        /// <summary>
        /// Only the low 8 bits of the raw id are used to pick the event.
        /// </summary>
        public EventId EventId { get { return (EventId)(byte)SystemData.EventId; } }
    }

    public class Parser : IParser<OneEventBuffer>
    {
        public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
        {
            buffer.SystemData = contentReader.ReadUnaligned<SystemData>();
            switch (buffer.EventId)
            {
                case EventId.StackWalk:
                    buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
                    break;

                case EventId.CLR_Rundown_Method_MethodDCStartVerbose_3:
                    buffer.CLRMethodRundownMethodDCStartVerboseId3 = contentReader.ReadUnaligned<CLRMethodRundownMethodDCStartVerboseId3>();
                    break;
                case EventId.CLR_Rundown_Method_MethodDCStartILToNativeMap_1:
                {
                    // The size value is skipped; count alone determines how many offsets follow.
                    // The IL offsets and native offsets are parallel arrays of count entries each,
                    // read one array after the other.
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
                    buffer.CLRMethodRundownMethodDCStartILToNativeMapId1 = new CLRMethodRundownMethodDCStartILToNativeMapId1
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
                case EventId.CLR_Rundown_Method_MethodDCStartILToNativeMap_2_V1:
                {
                    // Differs from the previous case only by the 8-byte ILVersionID that follows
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
                    buffer.CLRMethodRundownMethodDCStartILToNativeMapId2V1 = new CLRMethodRundownMethodDCStartILToNativeMapId2V1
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

                // Placing default before the labels below does not change dispatch. The GC rundown
                // and exception catch ids still reach break rather than throwing.
                default:
                    throw new System.ArgumentOutOfRangeException();

                case EventId.CLR_Rundown_GCRundown_4:
                case EventId.CLR_Rundown_Exception_Catch_5:
                    break;
            }
        }
    }
}
