// Stand-in for the vendor platform's EventLogListenersManager: the listeners of each recorder of
// the feature-usage event log, told of each event that it logs.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  [ShellComponent]
  public class EventLogListenersManager
  {
    private readonly Dictionary<string, List<IStatisticsEventLogListener>> myListeners = new Dictionary<string, List<IStatisticsEventLogListener>>();

    public void Subscribe(IStatisticsEventLogListener listener, string recorderId)
    {
      lock (myListeners)
      {
        if (!myListeners.TryGetValue(recorderId, out var listeners)) myListeners[recorderId] = listeners = new List<IStatisticsEventLogListener>();
        listeners.Add(listener);
      }
    }

    public void Unsubscribe(IStatisticsEventLogListener listener, string recorderId)
    {
      lock (myListeners)
        if (myListeners.TryGetValue(recorderId, out var listeners)) listeners.Remove(listener);
    }

    public void NotifyEventLogged(string recorderId, LogEvent validatedEvent, string rawEventId, IDictionary<string, object> rawData)
    {
      List<IStatisticsEventLogListener> listeners;
      lock (myListeners)
        listeners = myListeners.TryGetValue(recorderId, out var found) ? found.ToList() : new List<IStatisticsEventLogListener>();
      foreach (var listener in listeners)
        listener.OnLogEvent(validatedEvent, rawEventId, rawData);
    }
  }
}
