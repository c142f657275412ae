// Stand-in for the vendor platform's data pipes: a subscription whose handler's exceptions are
// logged instead of reaching the pipe that passed the value on.
using System;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Common.Util.DataPipes
{
  public static class DataNotifierSafeEx
  {
    public static void SubscribeSafe<T>(this IDataNotifier<T> source, Lifetime lifetime, Action<T> handler) =>
      source.Subscribe(lifetime, value =>
      {
        try
        {
          handler(value);
        }
        catch (Exception e)
        {
          JetBrains.Util.Logging.Logger.GetLogger(typeof(DataNotifierSafeEx)).LogException(e);
        }
      });
  }
}
