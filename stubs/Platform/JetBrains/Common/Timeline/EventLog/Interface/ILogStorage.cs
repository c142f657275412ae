// Stand-in for the profiling engine's ILogStorage: a timeline snapshot's event logs, one per thread
// and layer, with the string properties' accessors and the clock's rate.
using System;
using System.Collections.Generic;
using JetBrains.Common.Timeline.EventLog.Interface.Reader;
using JetBrains.Common.Util.Transforms;

namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public interface ILogStorage
  {
    ulong TicksPerSecond { get; }
    ModelRange Range { get; }
    IEnumerable<ThreadId> Threads { get; }
    bool HasEvents(KnownEventTypes eventType);
    IEnumerable<int> GetLayerIds(int eventType);
    ILogReader GetLog(ThreadId thread, int layerId);
    IEventDescriptor GetEvent(int eventType);
    object GetThread(ThreadId thread);
    Func<long[], StringId> CreateStringPropertyAccessor(int eventType, int propertyIndex);
  }
}
