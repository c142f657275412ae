// Stand-in for the vendor platform's data pipes: the operators on data providers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Common.Util.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public static class DataProviderEx
  {
    /// <summary>A provider of the source's values mapped through the function.</summary>
    public static IDataProvider<TResult> Select<T, TResult>(this IDataProvider<T> source, Func<T, TResult> map) =>
      new Derived<TResult>((lifetime, h) => source.Subscribe(lifetime, value => h(map(value))), () => source.HasValue, () => map(source.Value));

    /// <summary>A provider of the source's values that pass the predicate.</summary>
    public static IDataProvider<T> Where<T>(this IDataProvider<T> source, Func<T, bool> predicate) =>
      new Derived<T>((lifetime, h) => source.Subscribe(lifetime, value => { if (predicate(value)) h(value); }),
        () => source.HasValue && predicate(source.Value), () => source.Value);

    /// <summary>The last value of each source combined; it has a value once both have.</summary>
    public static IDataProvider<TResult> Combine<T1, T2, TResult>(this IDataProvider<T1> first, IDataProvider<T2> second, Func<T1, T2, TResult> combine) =>
      new Derived<TResult>((lifetime, h) =>
      {
        first.Subscribe(lifetime, value => { if (second.HasValue) h(combine(value, second.Value)); });
        second.Subscribe(lifetime, value => { if (first.HasValue) h(combine(first.Value, value)); });
      }, () => first.HasValue && second.HasValue, () => combine(first.Value, second.Value));

    /// <summary>The last values of both sources as a pair; it has a value once both have.</summary>
    public static IDataProvider<(T1 First, T2 Second)> Combine<T1, T2>(this IDataProvider<T1> first, IDataProvider<T2> second) =>
      first.Combine(second, (a, b) => (a, b));

    /// <summary>The values are handed on on the thread they come on: this stand-in has no UI thread to move them to.</summary>
    public static IDataProvider<T> SwitchToMainThread<T>(this IDataProvider<T> source) => source;

    /// <summary>As SwitchToMainThread; whether the value is handed on at once when already there makes no difference here.</summary>
    public static IDataProvider<T> SwitchToMainThread<T>(this IDataProvider<T> source, bool synchronous) => source;

    /// <summary>Subscribes to the values; without acknowledgement the current value is not handed on, only the later ones.</summary>
    public static void Subscribe<T>(this IDataNotifier<T> source, Lifetime lifetime, Action<T> handler, bool acknowledge)
    {
      if (acknowledge) source.Subscribe(lifetime, handler);
      else
      {
        var skip = source is IDataProvider<T> { HasValue: true };
        source.Subscribe(lifetime, value =>
        {
          if (skip) skip = false;
          else handler(value);
        });
      }
    }

    /// <summary>Calls the handler once, with the first value that passes the predicate.</summary>
    public static void SubscribeOnce<T>(this IDataNotifier<T> source, Lifetime lifetime, Func<T, bool> predicate, Action<T> handler) =>
      SubscribeFirst(new Derived<T>((lt, h) => source.Subscribe(lt, value => { if (predicate(value)) h(value); }), () => false, () => default), lifetime, handler);

    /// <summary>The values are handed on at once: subscribers here see each change, not only the settled one.</summary>
    public static IDataProvider<T> DeferUpdate<T>(this IDataProvider<T> source, TimeSpan delay) => source;

    /// <summary>A provider that tells the action of each value of the source before its subscribers get it.</summary>
    public static IDataProvider<T> TrackBeforeChange<T>(this IDataProvider<T> source, Action<IDataProvider<T>> beforeChange) =>
      new Derived<T>((lifetime, h) => source.Subscribe(lifetime, value =>
      {
        beforeChange(source);
        h(value);
      }), () => source.HasValue, () => source.Value);

    /// <summary>Tags each change with a marker made from the value, so that updates that follow from it can be matched to
    /// it; this stand-in hands the values on in the order they come, so there is nothing to match and the source is passed.</summary>
    public static IDataProvider<T> AddCoherentMarkerByMarkerType<T, TMarker>(this IDataProvider<T> source, Func<T, TMarker> marker) => source;

    /// <summary>As SwitchToMainThread.</summary>
    public static IDataProvider<T> ToMainThread<T>(this IDataProvider<T> source) => source;

    /// <summary>As SwitchToThreadPool: the combination that follows runs on the thread its values come on.</summary>
    public static IDataProvider<T> Switch<T>(this IDataProvider<T> source) => source;

    /// <summary>Hands a value on after the update that set it: with no scheduler here, at once.</summary>
    public static IDataProvider<T> DeferUpdate<T>(this IDataProvider<T> source) => source;

    /// <summary>The source, which the pipes' lifetime already bounds here.</summary>
    public static IDataProvider<T> InjectLifetime<T>(this IDataProvider<T> source, DataPipeLifetime lifetime) => source;

    /// <summary>The function of each value, none for a null value; none at all (null) for no source.</summary>
    public static IDataProvider<TResult> TransformSafe<T, TResult>(this IDataProvider<T> source, Func<T, TResult> transform) =>
      source?.Transform(value => value == null ? default : transform(value));

    /// <summary>The values of the pipe that the function gives for each value (none for a null value).</summary>
    public static IDataProvider<TResult> SelectSafe<T, TResult>(this IDataProvider<T> source, Func<T, IDataProvider<TResult>> select) =>
      source.Transform(value => value == null ? null : select(value)).Flatten(true);

    /// <summary>The values of the first pipe while the condition is true, of the second while it is false.</summary>
    public static IDataProvider<T> Select<T>(this IDataProvider<bool> condition, IDataProvider<T> whenTrue, IDataProvider<T> whenFalse) =>
      condition.Transform(value => value ? whenTrue : whenFalse).Flatten(true);

    /// <summary>The items of each value as an array.</summary>
    public static IDataProvider<T[]> ToArray<T>(this IDataProvider<IEnumerable<T>> source) =>
      source.Transform(value => value?.ToArray());

    /// <summary>The last values of the sources combined once all have one; each combination gets its own execution
    /// controller, cancelled when a newer one starts.</summary>
    public static IDataProvider<TResult> Combine<T1, T2, T3, T4, TResult>(this IDataProvider<T1> first, IDataProvider<T2> second,
      IDataProvider<T3> third, IDataProvider<T4> fourth, Func<T1, T2, T3, T4, IExecutionController, TResult> combine)
    {
      CancellationTokenSource current = null;
      return CombineAll(() =>
      {
        current?.Cancel();
        current = new CancellationTokenSource();
        return combine(first.Value, second.Value, third.Value, fourth.Value, new ExecutionController(current.Token));
      }, Part(first), Part(second), Part(third), Part(fourth));
    }

    /// <summary>The last values of the three sources combined once all have one.</summary>
    public static IDataProvider<TResult> Combine<T1, T2, T3, TResult>(this IDataProvider<T1> first, IDataProvider<T2> second,
      IDataProvider<T3> third, Func<T1, T2, T3, TResult> combine) =>
      CombineAll(() => combine(first.Value, second.Value, third.Value), Part(first), Part(second), Part(third));

    /// <summary>The last values of the six sources combined once all have one.</summary>
    public static IDataProvider<TResult> Combine<T1, T2, T3, T4, T5, T6, TResult>(this IDataProvider<T1> first, IDataProvider<T2> second,
      IDataProvider<T3> third, IDataProvider<T4> fourth, IDataProvider<T5> fifth, IDataProvider<T6> sixth,
      Func<T1, T2, T3, T4, T5, T6, TResult> combine) =>
      CombineAll(() => combine(first.Value, second.Value, third.Value, fourth.Value, fifth.Value, sixth.Value),
        Part(first), Part(second), Part(third), Part(fourth), Part(fifth), Part(sixth));

    private static (Func<bool> HasValue, Action<Action> Subscribe) Part<T>(IDataProvider<T> source) =>
      (() => source.HasValue, handler => source.Subscribe(Lifetime.Eternal, _ => handler()));

    private static IDataProvider<TResult> CombineAll<TResult>(Func<TResult> combine, params (Func<bool> HasValue, Action<Action> Subscribe)[] sources)
    {
      var result = new DataProvider<TResult>();
      foreach (var source in sources)
        source.Subscribe(() => { if (sources.All(s => s.HasValue())) result.Value = combine(); });
      return result;
    }

    private sealed class ExecutionController : IExecutionController
    {
      public ExecutionController(CancellationToken token) { Token = token; }
      public CancellationToken Token { get; }
    }

    public static IDataNotifier<T> Publish<T>(this IDataProvider<T> source) => source;

    /// <summary>A sink that sets the controller's value while the lifetime lasts.</summary>
    public static IDataSink<T> ToSink<T>(this IDataController<T> controller, Lifetime lifetime) => new Sink<T>(lifetime, controller);

    public static void SubscribeFirst<T>(this IDataNotifier<T> source, Lifetime lifetime, Action<T> handler)
    {
      var definition = lifetime.CreateNested();
      source.Subscribe(definition.Lifetime, value =>
      {
        if (!definition.Lifetime.IsAlive) return;
        definition.Terminate();
        handler(value);
      });
    }

    public static void SubscribeOnce<T>(this IDataNotifier<T> source, Lifetime lifetime, Action<T> handler) => SubscribeFirst(source, lifetime, handler);

    /// <summary>Calls the handler once, when the value first is true.</summary>
    public static void SubscribeFirstTrue(this IDataNotifier<bool> source, Lifetime lifetime, Action handler) =>
      SubscribeFirst(source.Where(lifetime), lifetime, _ => handler());

    private static IDataNotifier<bool> Where(this IDataNotifier<bool> source, Lifetime lifetime) =>
      new Derived<bool>((lt, h) => source.Subscribe(lt, value => { if (value) h(true); }), () => false, () => true);

    private sealed class Sink<T> : IDataSink<T>
    {
      private readonly Lifetime myLifetime;
      private readonly IDataController<T> myController;

      public Sink(Lifetime lifetime, IDataController<T> controller)
      {
        myLifetime = lifetime;
        myController = controller;
      }

      public void Put(T value)
      {
        if (myLifetime.IsAlive) myController.Value = value;
      }

      public T Value => myController.Value;
    }

    /// <summary>A sink that takes each value of the provider while the lifetime lasts.</summary>
    public static IDataSink<T> ToSink<T>(this IDataProvider<T> provider, Lifetime lifetime)
    {
      var sink = new HoldingSink<T>();
      provider.Subscribe(lifetime, sink.Put);
      return sink;
    }

    private sealed class HoldingSink<T> : IDataSink<T>
    {
      private volatile Box myValue;
      public void Put(T value) => myValue = new Box(value);
      public T Value => myValue is { } box ? box.Value : default;
      private sealed record Box(T Value);
    }

    private sealed class Derived<T> : IDataProvider<T>
    {
      private readonly Action<Lifetime, Action<T>> mySubscribe;
      private readonly Func<bool> myHasValue;
      private readonly Func<T> myValue;

      public Derived(Action<Lifetime, Action<T>> subscribe, Func<bool> hasValue, Func<T> value)
      {
        mySubscribe = subscribe;
        myHasValue = hasValue;
        myValue = value;
      }

      public T Value => myValue();
      public bool HasValue => myHasValue();
      public void Subscribe(Lifetime lifetime, Action<T> handler) => mySubscribe(lifetime, handler);
    }
  }
}
