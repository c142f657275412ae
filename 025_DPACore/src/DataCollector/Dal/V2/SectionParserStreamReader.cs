using System.Runtime.InteropServices;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.Dal.V2;

/// <summary>
/// Reads the events of one streaming section, one at a time, into a buffer through the section's
/// parser; the collector may still be writing the section, so an event that is not there yet is
/// read on a later call. The section's header holds its type.
/// </summary>
public class SectionParserStreamReader<TBuffer, TParser>
  where TBuffer : BufferBase, new()
  where TParser : IParser<TBuffer>, new()
{
  private readonly StreamingSectionContentReader myContent;
  private readonly TParser myParser = new TParser();
  private bool myHasEvent;

  public SectionParserStreamReader(Lifetime lifetime, IMemoryMappedSection section)
  {
    Type = (TimelineSectionTypes)Marshal.ReadInt32(section.LoadHeader(lifetime).DataPtr);
    myContent = new StreamingSectionContentReader(lifetime, section);
  }

  public TimelineSectionTypes Type { get; }

  /// <summary>The event read last.</summary>
  public TBuffer Buffer { get; } = new TBuffer();

  /// <summary>Where the next event starts in the section.</summary>
  public ulong Offset => (ulong)myContent.Position;

  /// <summary>Reads the next event into the buffer; false while the section holds no more.</summary>
  public bool TryReadNextEvent()
  {
    myHasEvent = myContent.HasData;
    if (myHasEvent) myParser.ProcessEvent(myContent, Buffer);
    return myHasEvent;
  }

  /// <summary>The tick of the event in the buffer that is not handled yet, reading it first if there is none.</summary>
  public bool TryGetTimestamp(out ulong timestamp)
  {
    if (!myHasEvent) TryReadNextEvent();
    timestamp = Buffer.SystemData.Tick;
    return myHasEvent;
  }
}

/// <summary>The reader of a section that the collector may not write: without the section there are no events.</summary>
public class OptionalSectionParserStreamReader<TBuffer, TParser>
  where TBuffer : BufferBase, new()
  where TParser : IParser<TBuffer>, new()
{
  private readonly SectionParserStreamReader<TBuffer, TParser> myReader;

  public OptionalSectionParserStreamReader(Lifetime lifetime, IMemoryMappedSection section)
  {
    if (section != null) myReader = new SectionParserStreamReader<TBuffer, TParser>(lifetime, section);
  }

  public TBuffer Buffer => myReader?.Buffer;

  public bool TryReadNextEvent() => myReader != null && myReader.TryReadNextEvent();
}
