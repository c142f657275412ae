// Stand-in for the vendor platform's ThreadEx: thread helpers.
using System.Threading;

namespace JetBrains.Threading
{
  public static class ThreadEx
  {
    public static string ToThreadString(this Thread thread) => $"'{thread.Name ?? "<unnamed>"}' #{thread.ManagedThreadId}";
  }
}
