// Stand-in for the vendor platform's helpers that move awaiting code between the task host's
// schedulers.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading.Tasks
{
  public static class TaskHostYieldEx
  {
    /// <summary>Continues the awaiting code as a task of the scheduling, while the lifetime lasts.</summary>
    public static Task YieldToIfNeeded(this ITaskHost tasks, Lifetime lifetime, Scheduling scheduling) => tasks.YieldTo(lifetime, scheduling);

    /// <summary>Continues the awaiting code on the main thread, while the lifetime lasts.</summary>
    public static Task YieldIfNeeded(this ITaskHost tasks, Lifetime lifetime) => tasks.YieldToIfNeeded(lifetime);
  }
}
