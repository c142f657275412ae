using JetBrains.DotTrace.DalInterface.Timeline;

namespace DPA.Core.DataSessionScope;

/// <summary>
/// Reads one timeline section's events in timestamp order for merging with other sections.
/// </summary>
public interface IEventsProcessor
{
  /// <summary>
  /// Attempt to get the timestamp of the next matching event
  /// </summary>
  /// <returns>false if there is no event to read (EOF is reached) and not any event is ready to be parsed yet</returns>
  bool TryGetCurrentEventTimestamp(out ulong timestamp);
  void ProcessEvent();
  /// <summary>
  /// Returns a ulong position reached after processing events up to offset.
  /// </summary>
  ulong ProcessEventsUntilOffset(ulong offset);
  TimelineSectionTypes SectionType { get; }
}
