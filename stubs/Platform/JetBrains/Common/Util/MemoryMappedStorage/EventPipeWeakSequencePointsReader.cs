// Stand-in for the vendor platform's memory-mapped storage: reads the sequence points that an
// event-pipe collector writes (the points up to which the events of all threads are in order).
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public class EventPipeWeakSequencePointsReader
  {
    public EventPipeWeakSequencePointsReader(Lifetime lifetime, IReadonlyMemoryMappedSection section)
    {
    }
  }
}
