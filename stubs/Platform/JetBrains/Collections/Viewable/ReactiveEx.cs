// Stand-in for the vendor platform's reactive extension methods on sources, properties and
// viewable collections.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public static class ReactiveEx
  {
    extension<T>(IReadonlyProperty<T> property)
    {
      /// <summary>The property's value, or none while it has none.</summary>
      public JetBrains.Core.Maybe<T> Maybe => property.HasValue ? new JetBrains.Core.Maybe<T>(property.Value) : JetBrains.Core.Maybe<T>.None;
    }

    public static void SetValue<T>(this IViewableProperty<T> property, T value) => property.Value = value;

    /// <summary>Whether the property has a value and it is true.</summary>
    public static bool HasTrueValue(this IReadonlyProperty<bool?> property) => property.HasValue && property.Value == true;
    public static bool HasTrueValue(this IReadonlyProperty<bool> property) => property.HasValue && property.Value;

    /// <summary>The same for a property of this library itself (chosen over the protocol's own SetValue where a file imports both).</summary>
    public static void SetValue<T>(this ViewableProperty<T> property, T value) => property.Value = value;

    public static void SetValue<T>(this JetBrains.DataFlow.IProperty<T> property, T value) => property.Value = value;

    /// <summary>Handles the values on the scheduler given.</summary>
    public static void AdviseOn<T>(this ISource<T> source, Lifetime lifetime, IScheduler scheduler, Action<T> handler) =>
      source.Advise(lifetime, value => scheduler.Queue(() => handler(value)));

    public static void AdviseOnce<T>(this ISource<T> source, Lifetime lifetime, Action<T> handler)
    {
      var def = lifetime.CreateNested();
      source.Advise(def.Lifetime, value =>
      {
        def.Terminate();
        handler(value);
      });
    }

    /// <summary>Handles values until the handler returns true.</summary>
    public static void AdviseUntil<T>(this ISource<T> source, Lifetime lifetime, Func<T, bool> handler)
    {
      var def = lifetime.CreateNested();
      source.Advise(def.Lifetime, value =>
      {
        if (def.Lifetime.IsAlive && handler(value)) def.Terminate();
      });
    }

    public static void Fire(this ISignal<JetBrains.Core.Unit> signal) => signal.Fire(JetBrains.Core.Unit.Instance);

    /// <summary>The first value (the current one included) that meets the condition; cancelled when the lifetime ends first.</summary>
    public static System.Threading.Tasks.Task<T> NextValueAsync<T>(this ISource<T> source, Lifetime lifetime, Func<T, bool> condition)
    {
      var result = new System.Threading.Tasks.TaskCompletionSource<T>(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);
      lifetime.OnTermination(() => result.TrySetCanceled());
      source.AdviseUntil(lifetime, value => condition(value) && result.TrySetResult(value));
      return result.Task;
    }

    /// <summary>The next value the source gives; cancelled when the lifetime ends first.</summary>
    public static System.Threading.Tasks.Task<T> NextValueAsync<T>(this ISource<T> source, Lifetime lifetime) =>
      source.NextValueAsync(lifetime, _ => true);

    public static void AdviseNotNull<T>(this ISource<T> source, Lifetime lifetime, Action<T> handler) where T : class
    {
      source.Advise(lifetime, value =>
      {
        if (value != null) handler(value);
      });
    }

    /// <summary>Calls the handler with the values that are not null.</summary>
    public static void AdviseNotNull<T>(this ISource<T?> source, Lifetime lifetime, Action<T> handler) where T : struct
    {
      source.Advise(lifetime, value =>
      {
        if (value.HasValue) handler(value.Value);
      });
    }

    /// <summary>Like View, for the non-null values only.</summary>
    public static void ViewNotNull<T>(this IReadonlyProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler) where T : class =>
      property.View(lifetime, (valueLifetime, value) =>
      {
        if (value != null) handler(valueLifetime, value);
      });

    /// <summary>Calls the handler with a lifetime that lasts while the property holds the value.</summary>
    public static void View<T>(this IReadonlyProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler)
    {
      LifetimeDefinition current = null;
      lifetime.OnTermination(() => current?.Terminate());
      property.Advise(lifetime, value =>
      {
        current?.Terminate();
        current = lifetime.CreateNested();
        handler(current.Lifetime, value);
      });
    }


    public static void WhenTrue(this IReadonlyProperty<bool> property, Lifetime lifetime, Action<Lifetime> handler)
    {
      property.View(lifetime, (lt, value) =>
      {
        if (value) handler(lt);
      });
    }

    /// <summary>Calls the handler once, when the value is first true (at once if it already is).</summary>
    public static void WhenTrueOnce(this IReadonlyProperty<bool> property, Lifetime lifetime, Action handler)
    {
      var once = lifetime.CreateNested();
      property.Advise(once.Lifetime, value =>
      {
        if (!value || !once.Lifetime.IsAlive) return;
        once.Terminate();
        handler();
      });
    }

    public static void WhenFalse(this IReadonlyProperty<bool> property, Lifetime lifetime, Action<Lifetime> handler)
    {
      property.View(lifetime, (lt, value) =>
      {
        if (!value) handler(lt);
      });
    }

    /// <summary>Calls the handler for each entry with a lifetime that lasts while the entry stays.</summary>
    public static void View<TK, TV>(this IViewableMap<TK, TV> map, Lifetime lifetime, Action<Lifetime, TK, TV> handler)
    {
      var entries = new System.Collections.Generic.Dictionary<TK, LifetimeDefinition>();
      map.Advise(lifetime, e =>
      {
        if (e.Kind != AddUpdateRemove.Add && entries.TryGetValue(e.Key, out var old))
        {
          entries.Remove(e.Key);
          old.Terminate();
        }
        if (e.Kind == AddUpdateRemove.Remove) return;
        var def = lifetime.CreateNested();
        entries[e.Key] = def;
        handler(def.Lifetime, e.Key, e.NewValue);
      });
    }

    /// <summary>The same, with the entry as a key and value pair.</summary>
    public static void View<TK, TV>(this IViewableMap<TK, TV> map, Lifetime lifetime, Action<Lifetime, System.Collections.Generic.KeyValuePair<TK, TV>> handler) =>
      map.View(lifetime, (entryLifetime, key, value) => handler(entryLifetime, new System.Collections.Generic.KeyValuePair<TK, TV>(key, value)));

    public static void View<T>(this IViewableSet<T> set, Lifetime lifetime, Action<Lifetime, T> handler)
    {
      var entries = new System.Collections.Generic.Dictionary<T, LifetimeDefinition>();
      set.Advise(lifetime, e =>
      {
        if (e.Kind == AddRemove.Add)
        {
          var def = lifetime.CreateNested();
          entries[e.Value] = def;
          handler(def.Lifetime, e.Value);
        }
        else if (entries.TryGetValue(e.Value, out var def))
        {
          entries.Remove(e.Value);
          def.Terminate();
        }
      });
    }

    public static void View<T>(this IViewableList<T> list, Lifetime lifetime, Action<Lifetime, int, T> handler)
    {
      var entries = new System.Collections.Generic.List<LifetimeDefinition>();
      list.Advise(lifetime, e =>
      {
        if (e.Kind != AddUpdateRemove.Add)
        {
          entries[e.Index].Terminate();
          entries.RemoveAt(e.Index);
        }
        if (e.Kind == AddUpdateRemove.Remove) return;
        var def = lifetime.CreateNested();
        entries.Insert(e.Index, def);
        handler(def.Lifetime, e.Index, e.NewValue);
      });
    }

    public static void AdviseAddRemove<TK, TV>(this IViewableMap<TK, TV> map, Lifetime lifetime, Action<AddRemove, TK, TV> handler)
    {
      map.Advise(lifetime, e =>
      {
        if (e.Kind != AddUpdateRemove.Add) handler(AddRemove.Remove, e.Key, e.OldValue);
        if (e.Kind != AddUpdateRemove.Remove) handler(AddRemove.Add, e.Key, e.NewValue);
      });
    }

    /// <summary>Calls the handler for each item added to the list (those in it first) and each removed, with its index.</summary>
    public static void AdviseAddRemove<T>(this IViewableList<T> list, Lifetime lifetime, Action<AddRemove, int, T> handler)
    {
      list.Advise(lifetime, e =>
      {
        if (e.Kind != AddUpdateRemove.Add) handler(AddRemove.Remove, e.Index, e.OldValue);
        if (e.Kind != AddUpdateRemove.Remove) handler(AddRemove.Add, e.Index, e.NewValue);
      });
    }

    public static void AdviseAddRemove<T>(this IViewableSet<T> set, Lifetime lifetime, Action<AddRemove, T> handler)
    {
      set.Advise(lifetime, e => handler(e.Kind, e.Value));
    }

    /// <summary>Keeps the target at the source's value, now and on each change, while the lifetime lasts.</summary>
    public static void FlowInto<T>(this IReadonlyProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.Advise(lifetime, value => target.Value = value);

    /// <summary>Keeps the target at the converted value of the source, now and on each change, while the lifetime lasts.</summary>
    public static void FlowInto<T, TTarget>(this IReadonlyProperty<T> source, Lifetime lifetime, IViewableProperty<TTarget> target, Func<T, TTarget> convert) =>
      source.Advise(lifetime, value => target.Value = convert(value));

    /// <summary>A read-only view of the property through the function: its value is the function of the source's, and it changes when the source does.</summary>
    public static IReadonlyProperty<TResult> Select<T, TResult>(this IReadonlyProperty<T> source, Func<T, TResult> select) => new SelectedProperty<T, TResult>(source, select);

    private sealed class SelectedProperty<T, TResult> : IReadonlyProperty<TResult>
    {
      private readonly IReadonlyProperty<T> mySource;
      private readonly Func<T, TResult> mySelect;

      public SelectedProperty(IReadonlyProperty<T> source, Func<T, TResult> select)
      {
        mySource = source;
        mySelect = select;
        Change = new SelectedSource(source.Change, select);
      }

      public TResult Value => mySelect(mySource.Value);
      public bool HasValue => mySource.HasValue;
      public ISource<TResult> Change { get; }
      public void Advise(Lifetime lifetime, Action<TResult> handler) => mySource.Advise(lifetime, value => handler(mySelect(value)));

      private sealed class SelectedSource : ISource<TResult>
      {
        private readonly ISource<T> mySource;
        private readonly Func<T, TResult> mySelect;
        public SelectedSource(ISource<T> source, Func<T, TResult> select) { mySource = source; mySelect = select; }
        public void Advise(Lifetime lifetime, Action<TResult> handler) => mySource.Advise(lifetime, value => handler(mySelect(value)));
      }
    }

    /// <summary>The first value (the current one included) that is not null; cancelled when the lifetime ends first.</summary>
    public static System.Threading.Tasks.Task<T> NextNotNullValueAsync<T>(this ISource<T> source, Lifetime lifetime) where T : class =>
      source.NextValueAsync(lifetime, value => value != null);

    /// <summary>The first value (the current one included) that is not null; cancelled when the lifetime ends first.</summary>
    public static async System.Threading.Tasks.Task<T> NextNotNullValueAsync<T>(this ISource<T?> source, Lifetime lifetime) where T : struct =>
      (await source.NextValueAsync(lifetime, value => value != null)).Value;

    /// <summary>The first time (now included) the value is true; cancelled when the lifetime ends first.</summary>
    public static System.Threading.Tasks.Task<bool> NextTrueValueAsync(this ISource<bool> source, Lifetime lifetime) =>
      source.NextValueAsync(lifetime, value => value);

    /// <summary>A property that holds the function of both properties' values once both have one, while the lifetime lasts.</summary>
    public static IReadonlyProperty<TResult> Compose<T1, T2, TResult>(this IReadonlyProperty<T1> first, Lifetime lifetime,
      IReadonlyProperty<T2> second, Func<T1, T2, TResult> compose)
    {
      var result = new ViewableProperty<TResult>();
      void Update()
      {
        if (first.HasValue && second.HasValue) result.Value = compose(first.Value, second.Value);
      }
      first.Change.Advise(lifetime, _ => Update());
      second.Change.Advise(lifetime, _ => Update());
      Update();
      return result;
    }

    /// <summary>Calls the action with both properties' values each time both have one, while the lifetime lasts.</summary>
    public static void Compose<T1, T2>(this IReadonlyProperty<T1> first, Lifetime lifetime, IReadonlyProperty<T2> second, Action<T1, T2> action)
    {
      void Update()
      {
        if (first.HasValue && second.HasValue) action(first.Value, second.Value);
      }
      first.Change.Advise(lifetime, _ => Update());
      second.Change.Advise(lifetime, _ => Update());
      Update();
    }
  }
}
