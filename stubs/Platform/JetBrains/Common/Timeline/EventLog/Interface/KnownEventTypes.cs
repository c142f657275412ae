// Stand-in for the profiling engine's KnownEventTypes: the ids of the timeline's kinds of events
// (the values are those the timeline's overview gives the same kinds by number).
namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public enum KnownEventTypes
  {
    FileActivity = 7,
    ContentionEnd = 9,
    ExceptionThrown = 22,
    JittingMethod = 73,
    SqlCommand = 75,
    HttpRequest = 76,
    DebugOutputString = 95
  }
}
