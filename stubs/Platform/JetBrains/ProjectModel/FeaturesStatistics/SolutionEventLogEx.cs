// Stand-in for the vendor platform's logging of feature-usage events of a solution. The stand-in
// logger does not tell the solutions apart: the event is logged as it is.
using JetBrains.UsageStatistics.FUS.EventLog.Events;

namespace JetBrains.ProjectModel.FeaturesStatistics
{
  public static class SolutionEventLogEx
  {
    public static void Log(this EventId eventId, ISolution solution) => eventId.Log();
    public static void Log<T>(this EventId1<T> eventId, ISolution solution, T value) => eventId.Log(value);
    public static void Log<T1, T2>(this EventId2<T1, T2> eventId, ISolution solution, T1 value1, T2 value2) => eventId.Log(value1, value2);
    public static void Log<T1, T2, T3>(this EventId3<T1, T2, T3> eventId, ISolution solution, T1 value1, T2 value2, T3 value3) => eventId.Log(value1, value2, value3);
    public static void Log(this VarargEventId eventId, ISolution solution, params EventPair[] values) => eventId.Log(values);
  }
}
