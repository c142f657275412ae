// Stand-in for the vendor platform's task continuations: a continuation that runs on the
// antecedent's result, whose task fails with the antecedent's failure.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading.Tasks
{
  public static class TaskContinuationsEx
  {
    public static Task ContinueWithExceptionPropagation<T>(this Task<T> task, Func<T, Task> continuation, Lifetime lifetime, TaskScheduler scheduler) =>
      task.ContinueWith(t => continuation(t.Result), lifetime, TaskContinuationOptions.None, scheduler).Unwrap();
  }
}
