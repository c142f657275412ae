// Stand-in for the profiling engine's IThreadNameProvider: the names of a timeline snapshot's threads.
using JetBrains.Common.Timeline.EventLog.Interface;

namespace JetBrains.DotTrace.Features.Timeline.Threads
{
  public interface IThreadNameProvider
  {
    ThreadNameModel this[ThreadId thread] { get; }
  }
}
