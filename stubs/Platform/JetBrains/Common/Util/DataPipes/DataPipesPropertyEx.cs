// Stand-in for the vendor platform's data pipes: pipes from and into properties, signals as pipes,
// and the operators on them that the profilers use. Values are handed on on the thread they come on:
// this stand-in has no thread pool step of its own (as it has no UI thread to move them to).
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public static class DataPipesPropertyEx
  {
    public static DataPipeLifetime CreateDataPipeLifetime(this Lifetime lifetime) => new DataPipeLifetime(lifetime);

    /// <summary>A pipe that has a value once the signal was raised, and tells its subscribers of each raise.</summary>
    public static IDataProvider<TVoid> ToProvider(this IDataSignal signal) => new SignalProvider(signal);

    /// <summary>A pipe of the property's values while it has one.</summary>
    public static IDataProvider<T> ToDataProvider<T>(this IProperty<T> property)
    {
      var result = new DataProvider<T>();
      property.Change.Advise(Lifetime.Eternal, args => { if (args.HasNew) result.Value = args.New; });
      return result;
    }

    public static IDataProvider<T> SwitchToThreadPool<T>(this IDataProvider<T> source, DataPipeLifetime lifetime) => source;

    /// <summary>Passes a value on only when it differs from the last one passed on.</summary>
    public static IDataProvider<T> SkipIfEquals<T>(this IDataProvider<T> source, IEqualityComparer<T> comparer = null)
    {
      comparer ??= EqualityComparer<T>.Default;
      var result = new DataProvider<T>();
      source.Subscribe(Lifetime.Eternal, value => { if (!result.HasValue || !comparer.Equals(result.Value, value)) result.Value = value; });
      return result;
    }

    /// <summary>The function of each value; the fallback for a value that is none or that the function fails on.</summary>
    public static IDataProvider<TResult> TransformSafe<T, TResult>(this IDataProvider<T> source, Func<T, TResult> transform, TResult fallback) =>
      source.Transform(value =>
      {
        if (value == null) return fallback;
        try
        {
          return transform(value);
        }
        catch (Exception)
        {
          return fallback;
        }
      });

    /// <summary>A property set (with the token) to each value of the pipe while the lifetime lasts.</summary>
    public static Property<T> ToProperty<T>(this IDataProvider<T> source, Lifetime lifetime, string id, object token)
    {
      var property = new Property<T>(lifetime, id);
      source.Subscribe(lifetime, value => property.SetValue(value, token));
      return property;
    }

    /// <summary>Calls the handler with each value and a lifetime that ends when the next one comes.</summary>
    public static void Subscribe<T>(this IDataNotifier<T> source, Lifetime lifetime, LifetimedValueUpdatedHandler<T> handler)
    {
      LifetimeDefinition current = null;
      lifetime.OnTermination(() => current?.Terminate());
      source.Subscribe(lifetime, value =>
      {
        current?.Terminate();
        current = lifetime.CreateNested();
        handler(value, current.Lifetime);
      });
    }

    private sealed class SignalProvider : IDataProvider<TVoid>
    {
      private readonly IDataSignal mySignal;

      public SignalProvider(IDataSignal signal)
      {
        mySignal = signal;
        signal.Subscribe(Lifetime.Eternal, () => HasValue = true);
      }

      public TVoid Value => TVoid.Instance;
      public bool HasValue { get; private set; }

      public void Subscribe(Lifetime lifetime, Action<TVoid> handler)
      {
        mySignal.Subscribe(lifetime, () => handler(TVoid.Instance));
        if (HasValue) handler(TVoid.Instance);
      }
    }
  }
}
