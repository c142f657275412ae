// Stand-in for the vendor platform's operators on data pipes: each makes a pipe whose value is
// computed from its sources' values whenever they change.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public static class DataProvidersEx
  {
    public static IDataProvider<T> AsDataProvider<T>(this T value) => DataProviders.Create(value);

    /// <summary>Keeps the protocol's property equal to the provider's value while the lifetime lasts.</summary>
    public static void BindToRd<T>(this IDataProvider<T> source, Lifetime lifetime, JetBrains.Collections.Viewable.IViewableProperty<T> target) =>
      source.Subscribe(lifetime, value => target.Value = value);

    public static IDataProvider<TResult> Transform<T, TResult>(this IDataProvider<T> source, Func<T, TResult> transform) =>
      Derive<T, TResult>(source, (state, result) => result.Set(state.HasValue ? new ValueWithConsistencyState<TResult>(transform(state.Value)) : default));

    public static IDataProvider<T> Filter<T>(this IDataProvider<T> source, Func<T, bool> predicate) =>
      Filter(source, value => predicate(value) ? ValuePassBehavior.PassAndContinueUpdate : ValuePassBehavior.ContinueUpdate);

    public static IDataProvider<T> Filter<T>(this IDataProvider<T> source, Func<T, ValuePassBehavior> behavior) =>
      Derive<T, T>(source, (state, result) =>
      {
        if (state.HasValue && behavior(state.Value) == ValuePassBehavior.PassAndContinueUpdate) result.Set(state);
      });

    /// <summary>The value of the pipe that the source holds now; with <paramref name="resetOnSwitch"/>, none until that pipe has one.</summary>
    public static IDataProvider<T> Flatten<T>(this IDataProvider<IDataProvider<T>> source, bool resetOnSwitch)
    {
      LifetimeDefinition inner = null;
      return Derive<IDataProvider<T>, T>(source, (state, result) =>
      {
        inner?.Terminate();
        inner = Lifetime.Define();
        if (resetOnSwitch) result.Set(default);
        if (state.HasValue && state.Value != null) state.Value.Subscribe(inner.Lifetime, value => result.Value = value);
      });
    }

    /// <summary>Passes a value on only once its source has not changed again while it was handed on.</summary>
    public static IDataProvider<T> SkipIntermediateUpdate<T>(this IDataProvider<T> source) =>
      Derive<T, T>(source, (state, result) =>
      {
        if (state.HasValue && source.HasValue && Equals(source.Value, state.Value)) result.Set(state);
      });

    /// <summary>Calls the handler with the states that pass the filter while the activation pipe holds true.</summary>
    public static void SubscribeWithConsistencyState<T>(this IDataProvider<T> source, IDataProvider<bool> activation,
      Func<ValueWithConsistencyState<T>, bool> filter, Action<ValueWithConsistencyState<T>> handler)
    {
      LifetimeDefinition active = null;
      activation.Subscribe(Lifetime.Eternal, value =>
      {
        var on = value;
        if (!on)
        {
          active?.Terminate();
          active = null;
        }
        else if (active == null)
        {
          active = Lifetime.Define();
          var lifetime = active.Lifetime;
          source.Subscribe(lifetime, next =>
          {
            var state = new ValueWithConsistencyState<T>(next);
            if (lifetime.IsAlive && filter(state)) handler(state);
          });
        }
      });
    }

    /// <summary>The first value the pipe holds; fails with a TimeoutException when none comes in time.</summary>
    public static System.Threading.Tasks.Task<T> GetFirstValidResult<T>(this IDataProvider<T> source, TimeSpan timeout)
    {
      var result = new System.Threading.Tasks.TaskCompletionSource<T>(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
      var active = DataProviders.Create(true);
      var cancellation = new System.Threading.CancellationTokenSource(timeout);
      cancellation.Token.Register(() =>
      {
        active.Value = false;
        result.TrySetException(new TimeoutException());
      });
      source.SubscribeWithConsistencyState(active, state => state.HasValue, state =>
      {
        active.Value = false;
        result.TrySetResult(state.Value);
      });
      return result.Task;
    }

    private static IDataProvider<TResult> Derive<T, TResult>(IDataProvider<T> source, Action<ValueWithConsistencyState<T>, DataProvider<TResult>> onChange)
    {
      var result = new DataProvider<TResult>();
      source.Subscribe(Lifetime.Eternal, value => onChange(new ValueWithConsistencyState<T>(value), result));
      return result;
    }
  }
}
