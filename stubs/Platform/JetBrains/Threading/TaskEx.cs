// Stand-in for the vendor platform's TaskEx.
using System.Threading.Tasks;
using JetBrains.Diagnostics;

namespace JetBrains.Threading
{
  public static class TaskEx
  {
    /// <summary>Lets a task run on without waiting for it; its failure is logged.</summary>
    public static void NoAwait(this Task task)
    {
      task.ContinueWith(t => Log.Root.Error(t.Exception!.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
    }
  }
}
