// Stand-in for the vendor platform's IThreading: the shell's threading services (tasks, grouping
// events).
using JetBrains.Application.Threading.Tasks;

namespace JetBrains.Application.Threading
{
  public interface IThreading
  {
    ITaskHost Tasks { get; }
    GroupingEventHost GroupingEvents { get; }
    /// <summary>The dispatcher of the shell's main thread.</summary>
    JetBrains.Threading.JetDispatcher Dispatcher { get; }
  }
}
