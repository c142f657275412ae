// Stand-in for the vendor platform's helpers of channels: take the items of a channel one at a time.
using System;
using System.Threading.Channels;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Threading
{
  public static class ChannelReaderEx
  {
    /// <summary>
    /// Handles the items of the channel in order, each on the scheduler, until the lifetime ends; a
    /// handler's failure is dealt with as the OnError says, and the next item follows.
    /// </summary>
    public static Task CollectAndLogExceptionAsync<T>(this ChannelReader<T> reader, Lifetime lifetime, TaskScheduler scheduler, OnError onError, Func<T, Task> handler)
    {
      return Task.Factory.StartNew(async () =>
      {
        try
        {
          await foreach (var item in reader.ReadAllAsync(lifetime))
          {
            try
            {
              await handler(item);
            }
            catch (Exception e) when (!(e is OperationCanceledException && lifetime.IsNotAlive))
            {
              if (onError == OnError.Throw) throw;
              if (onError == OnError.LogException) Logger.GetLogger(typeof(ChannelReaderEx)).Error(e);
              else if (onError == OnError.LogExceptionSilently) Logger.GetLogger(typeof(ChannelReaderEx)).Warn(e);
            }
          }
        }
        catch (OperationCanceledException) when (lifetime.IsNotAlive)
        {
        }
      }, lifetime, TaskCreationOptions.None, scheduler).Unwrap();
    }
  }
}
