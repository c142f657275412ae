// Stand-in for the vendor platform's helpers of queues.
using System.Collections.Generic;

namespace JetBrains.Util.Utils.Extensions.QueueExtensions
{
  public static class QueueEx
  {
    public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
    {
      foreach (var item in items) queue.Enqueue(item);
    }
  }
}
