// Stand-in for the profiling engine's description of a kind of events: its properties.
using System.Collections.Generic;

namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public interface IEventDescriptor
  {
    IReadOnlyList<IPropertyDescriptor> Properties { get; }
  }
}
