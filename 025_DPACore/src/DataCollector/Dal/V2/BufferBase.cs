using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;

namespace DPA.Core.DataCollector.Dal.V2;

/// <summary>
/// What every event of a section carries: its header, and the stack walk when the event is one.
/// A provider's buffer adds a field for each of its events; a parser fills the header and the one
/// field of the event it read.
/// </summary>
public class BufferBase
{
  public SystemData SystemData;
  public StackWalk StackWalk;
}
