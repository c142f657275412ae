// Stand-in for the native EventPipe collector's writer of the streaming file (see
// EventPipeCollectorSession): it writes the file in the profiler's event-log format (the
// platform stand-in's streaming storage), a section for the collector's session, one for the
// runtime's rundown and one for the runtime's events, each event its header and its body.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16;
using Microsoft.Diagnostics.Tracing;
using Session = JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider;
using Rundown = JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntimeRundown.V16;

namespace JetBrains.Etw
{
  public sealed class CollectorStreamWriter
  {
    private const string RuntimeProvider = "Microsoft-Windows-DotNETRuntime";
    private readonly StreamingStorageWriter myWriter;
    private readonly int myTargetPid;

    public CollectorStreamWriter(Stream stream, int targetPid)
    {
      myWriter = new StreamingStorageWriter(stream);
      myTargetPid = targetPid;
    }

    /// <summary>The session started: its sections, its start, and the rundown, which comes at the end of an event pipe's session and so is empty here.</summary>
    public void Start()
    {
      myWriter.AddSections((int)TimelineSectionTypes.ProfilerSessionData, (int)TimelineSectionTypes.SdrClr,
        (int)TimelineSectionTypes.CustomAllocateSectionTypeDotNetRuntime);
      Append(TimelineSectionTypes.ProfilerSessionData, (ushort)Session.EventId.SessionStart, 0, Now, new Session.SessionStartId1());
      Append(TimelineSectionTypes.SdrClr, (ushort)Rundown.EventId.InitRundown, 0, Now, Array.Empty<byte>());
      Append(TimelineSectionTypes.SdrClr, (ushort)Rundown.EventId.CompleteRundown, 0, Now, Array.Empty<byte>());
    }

    /// <summary>Writes the runtime's garbage collections: their starts, ends and heap sizes.</summary>
    public void Write(TraceEvent data)
    {
      if (data.ProviderName != RuntimeProvider) return;
      var tick = (ulong)data.TimeStampQPC;
      var thread = (uint)data.ThreadID;
      switch ((int)data.ID)
      {
        case 1: // GCStart
          Append(TimelineSectionTypes.CustomAllocateSectionTypeDotNetRuntime, (ushort)EventId.GarbageCollection_GCStart_1_V1, thread, tick,
            new GarbageCollectionStartId1V1
            {
              Count = UInt(data, "Count"), Depth = UInt(data, "Depth"), Reason = UInt(data, "Reason"), Type = UInt(data, "Type"),
              ClrInstanceID = (ushort)UInt(data, "ClrInstanceID")
            });
          break;
        case 2: // GCEnd
          Append(TimelineSectionTypes.CustomAllocateSectionTypeDotNetRuntime, (ushort)EventId.GarbageCollection_GCStop_2, thread, tick,
            new GarbageCollectionStopId2 { Count = UInt(data, "Count"), Depth = UInt(data, "Depth") });
          break;
        case 4: // GCHeapStats
          Append(TimelineSectionTypes.CustomAllocateSectionTypeDotNetRuntime, (ushort)EventId.GarbageCollection_GCHeapStats_20_V1, thread, tick,
            new GarbageCollectionGCHeapStatsId20V2
            {
              GenerationSize0 = ULong(data, "GenerationSize0"), GenerationSize1 = ULong(data, "GenerationSize1"),
              GenerationSize2 = ULong(data, "GenerationSize2"), GenerationSize3 = ULong(data, "GenerationSize3"),
              GenerationSize4 = ULong(data, "GenerationSize4"), ClrInstanceID = (ushort)UInt(data, "ClrInstanceID")
            });
          break;
      }
    }

    /// <summary>The session could not start: it was interrupted for the error, and it stops.</summary>
    public void WriteCancel(int errorCode)
    {
      var name = Encoding.ASCII.GetBytes("DPA\0");
      var body = new MemoryStream();
      var writer = new BinaryWriter(body);
      writer.Write(name.Length + 4 + 1);
      writer.Write(name);
      writer.Write((uint)myTargetPid);
      writer.Write((byte)0);
      writer.Write((uint)errorCode);
      Append(TimelineSectionTypes.ProfilerSessionData, (ushort)Session.EventId.SessionInterrupted_6V1, 0, Now, body.ToArray());
    }

    /// <summary>The session stopped: nothing more comes.</summary>
    public void Finish()
    {
      Append(TimelineSectionTypes.ProfilerSessionData, (ushort)Session.EventId.SessionStop, 0, Now, new Session.SessionStopId3());
      myWriter.Dispose();
    }

    private static ulong Now => (ulong)System.Diagnostics.Stopwatch.GetTimestamp();

    private static uint UInt(TraceEvent data, string field) => data.PayloadByName(field) is { } value ? Convert.ToUInt32(value) : 0;
    private static ulong ULong(TraceEvent data, string field) => data.PayloadByName(field) is { } value ? Convert.ToUInt64(value) : 0;

    private void Append<T>(TimelineSectionTypes section, ushort eventId, uint thread, ulong tick, T body) where T : unmanaged =>
      Append(section, eventId, thread, tick, MemoryMarshal.AsBytes(new ReadOnlySpan<T>(new[] { body })).ToArray());

    private void Append(TimelineSectionTypes section, ushort eventId, uint thread, ulong tick, byte[] body)
    {
      var header = new SystemData { EventId = eventId, ThreadId = thread, Tick = tick };
      var record = new byte[System.Runtime.CompilerServices.Unsafe.SizeOf<SystemData>() + body.Length];
      MemoryMarshal.Write(record, in header);
      body.CopyTo(record, record.Length - body.Length);
      lock (myWriter) myWriter.Append((int)section, record);
    }
  }
}
