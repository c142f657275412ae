/*
 * Turns a data provider into a Task that completes with the first value it reports as present, or
 * fails with TimeoutException after an optional timeout. Each call builds an activity whose
 * subscription is gated by an activation flag, which is cleared as soon as the task settles.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Common.Util.DataPipes;


namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public static class DataProvidersTaskHelpers
  {
    public static Task<T> GetFirstValidResult<T>(this IDataProvider<T> source)
    {
      return new DataProvidersActivity<T>(source, timeout: null).Task;
    }

    public static Task<T> GetFirstValidResult<T>(this IDataProvider<T> source, TimeSpan timeout)
    {
      return new DataProvidersActivity<T>(source, timeout).Task;
    }

    private class DataProvidersActivity<T>
    {
      /// <summary>
      /// Continuations run asynchronously, so awaiting code never runs inside the provider or timer
      /// callback.
      /// </summary>
      private readonly TaskCompletionSource<T> myTcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);

      public DataProvidersActivity(IDataProvider<T> dataProvider, TimeSpan? timeout)
      {
        var activationDataProvider = DataProviders.Create(true);
        if (timeout.HasValue)
        {
          var tokenSource = new System.Threading.CancellationTokenSource(timeout.Value);
          tokenSource.Token.Register(() =>
          {
            activationDataProvider.Value = false;
            // The Try-variants let the timeout and the value race, and the first to settle the
            // task wins.
            myTcs.TrySetException(new TimeoutException());
          });
        }
        
        dataProvider.SubscribeWithConsistencyState(activationDataProvider, it => it.HasValue, 
          value =>
          {
            activationDataProvider.Value = false;
            myTcs.TrySetResult(value.Value);
          });
      }

      public Task<T> Task => myTcs.Task;
    }
  }
}
