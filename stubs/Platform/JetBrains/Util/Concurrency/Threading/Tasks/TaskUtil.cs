// Stand-in for the vendor platform's TaskUtil: a task that ends when an operation is interrupted.
using System;
using System.Threading.Tasks;

namespace JetBrains.Util.Concurrency.Threading.Tasks
{
  public static class TaskUtil
  {
    /// <summary>Completes once the check tells of an interrupt (asked every tenth of a second).</summary>
    public static async Task WaitForInterruptAsync(Func<bool> isInterrupted)
    {
      while (!isInterrupted()) await Task.Delay(100);
    }
  }
}
