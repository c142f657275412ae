/*
 * Runs a delegate while holding one count of a SemaphoreSlim, waiting first and releasing in a
 * finally block so that an exception still frees the count.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
  public static class SemaphoreSlimExtensions
  {
    public static T Lock<T>(this SemaphoreSlim sem, Func<T> fun)
    {
      sem.Wait();
      try
      {
        return fun();
      }
      finally
      {
        sem.Release();
      }
    }
    
    public static void Lock(this SemaphoreSlim sem, Action fun)
    {
      sem.Wait();
      try
      {
        fun();
      }
      finally
      {
        sem.Release();
      }
    }
    
    /// <summary>
    /// Only the wait is asynchronous; once the count is acquired, the action runs synchronously.
    /// </summary>
    public static async Task LockAsync(this SemaphoreSlim sem, Action fun)
    {
      await sem.WaitAsync();
      try
      {
        fun();
      }
      finally
      {
        sem.Release();
      }
    }
  }
}
