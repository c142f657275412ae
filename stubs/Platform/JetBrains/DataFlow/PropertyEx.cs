// Stand-in for the vendor platform's data-flow property helpers.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyEx
  {
    /// <summary>A property that is always the negation of the given one.</summary>
    public static IProperty<bool> Not(this IProperty<bool> property)
    {
      var result = new Property<bool>(property + ".Not", !property.Value);
      property.Change.Advise(Lifetime.Eternal, args => { if (args.HasNew) result.Value = !args.New; });
      return result;
    }

    public static T GetValue<T>(this IProperty<T> property) => property.Value;

    /// <summary>The property's value, the entry it follows named for the reader.</summary>
    public static TValue GetValue<TKey, TValue>(this IProperty<TValue> property, System.Linq.Expressions.Expression<Func<TKey, TValue>> entry) => property.Value;

    /// <summary>Fires the signal for each change of the source while the lifetime lasts.</summary>
    public static void FlowInto<T>(this JetBrains.Collections.Viewable.ISource<T> source, Lifetime lifetime, ISimpleSignal target) =>
      source.Advise(lifetime, _ => target.Fire());

    /// <summary>Calls the handler for the property's current value, if it has one, and for each change.</summary>
    public static void Advise_RaisingFront<T>(this JetBrains.Collections.Viewable.ISource<PropertyChangedEventArgs<T>> source, Lifetime lifetime, Action handler) =>
      source.Advise(lifetime, _ => handler());

    public static void SetValue<T>(this IProperty<T> property, T value) => property.Value = value;

    /// <summary>Handles the values (the current one first) until the handler returns true.</summary>
    public static void AdviseUntil<T>(this JetBrains.Collections.Viewable.IReadonlyProperty<T> property, Lifetime lifetime, Func<T, bool> handler) =>
      JetBrains.Collections.Viewable.ReactiveEx.AdviseUntil(property, lifetime, handler);

    /// <summary>A property that follows the source through the function while the lifetime lasts.</summary>
    /// <summary>A property of the source's values mapped through the function, from its current value on.</summary>
    public static IProperty<TResult> Select<TSource, TResult>(this IProperty<TSource> source, string id, Func<TSource, TResult> func)
    {
      var result = source.HasValue ? new Property<TResult>(id, func(source.Value)) : new Property<TResult>(id);
      source.Change.Advise(Lifetime.Eternal, args =>
      {
        if (args.HasNew) result.Value = func(args.New);
      });
      return result;
    }

    /// <summary>Listens to the changes that come after now (not to the value there is).</summary>
    public static void Advise_NoAcknowledgement<T>(this JetBrains.Collections.Viewable.ISource<PropertyChangedEventArgs<T>> source, Lifetime lifetime, Action<PropertyChangedEventArgs<T>> handler)
    {
      var acknowledging = true;
      source.Advise(lifetime, args =>
      {
        if (!acknowledging) handler(args);
      });
      acknowledging = false;
    }

    public static IProperty<TResult> Select<TSource, TResult>(this IProperty<TSource> source, Lifetime lifetime, string id, Func<TSource, TResult> func)
    {
      var result = new Property<TResult>(lifetime, id);
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) result.Value = func(args.New);
      });
      return result;
    }

    /// <summary>
    /// A property that follows the source through the one function, and that the source follows
    /// through the other, while the lifetime lasts.
    /// </summary>
    public static IProperty<TResult> SelectTwoWay<TSource, TResult>(this IProperty<TSource> source, Lifetime lifetime,
      Func<TSource, TResult> forward, Func<TResult, TSource> backward)
    {
      var result = new Property<TResult>(lifetime, "SelectTwoWay");
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) result.Value = forward(args.New);
      });
      result.Change.Advise(lifetime, args =>
      {
        if (!args.HasNew) return;
        var value = backward(args.New);
        if (!System.Collections.Generic.EqualityComparer<TSource>.Default.Equals(source.Value, value)) source.Value = value;
      });
      return result;
    }

    /// <summary>Calls the handler for each non-null value, with a lifetime that ends when the value changes.</summary>
    public static void WhenNotNull<T>(this IProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler) where T : class
    {
      LifetimeDefinition current = null;
      property.Change.Advise(lifetime, args =>
      {
        current?.Terminate();
        current = null;
        if (args.HasNew && args.New != null)
        {
          current = lifetime.CreateNested();
          handler(current.Lifetime, args.New);
        }
      });
    }

    /// <summary>Calls the handler for each non-null value.</summary>
    public static void WhenNotNull<T>(this IProperty<T> property, Lifetime lifetime, Action<T> handler) where T : class =>
      property.WhenNotNull(lifetime, (_, value) => handler(value));

    /// <summary>Calls the handler for each value, with a lifetime that ends when the value changes.</summary>
    public static void ForEachValue<T>(this JetBrains.Collections.Viewable.IReadonlyProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler) =>
      JetBrains.Collections.Viewable.ReactiveEx.View(property, lifetime, handler);

    /// <summary>Calls the handler for each non-null value, with a lifetime that ends when the value changes.</summary>
    public static void ForEachValue_NotNull<T>(this IProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler) where T : class =>
      property.WhenNotNull(lifetime, handler);

    public static void WhenNotNull<T>(this JetBrains.Collections.Viewable.IReadonlyProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler) where T : class =>
      JetBrains.Collections.Viewable.ReactiveEx.View(property, lifetime, (valueLifetime, value) =>
      {
        if (value != null) handler(valueLifetime, value);
      });

    /// <summary>Sets the target to the source's value, now and at each change, on the dispatcher's thread after the work queued there, while the lifetime lasts.</summary>
    public static void FlowDeferredInto<T>(this IProperty<T> source, Lifetime lifetime, JetBrains.Threading.JetDispatcher dispatcher, IProperty<T> target) =>
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) dispatcher.BeginInvoke(() => { if (lifetime.IsAlive) target.Value = args.New; });
      });
  
    /// <summary>The target takes the source's value now and at each of its changes.</summary>
    public static void FlowInto<T>(this IProperty<T> source, Lifetime lifetime, IProperty<T> target) =>
      source.Change.Advise(lifetime, args => { if (args.HasNew) target.Value = args.New; });

    /// <summary>Each change of the source fires the grouping event, and when the event goes out the target
    /// takes the source's value; with initialSync, the target takes it at once too.</summary>
    public static void FlowIntoViaGroupingEvent<T>(this IProperty<T> source, Lifetime lifetime, IProperty<T> target,
      JetBrains.Application.Threading.GroupingEvent groupingEvent, bool initialSync)
    {
      if (initialSync) target.Value = source.Value;
      groupingEvent.Outgoing.Advise(lifetime, () => target.Value = source.Value);
      source.Change.Advise_NoAcknowledgement(lifetime, () => groupingEvent.FireIncoming());
    }

    public static void WhenTrue(this JetBrains.Collections.Viewable.IViewableProperty<bool> property, Lifetime lifetime, Action<Lifetime> handler) =>
      JetBrains.Collections.Viewable.ReactiveEx.WhenTrue(property, lifetime, handler);

    public static void WhenTrueOnce(this JetBrains.Collections.Viewable.IViewableProperty<bool> property, Lifetime lifetime, Action handler) =>
      JetBrains.Collections.Viewable.ReactiveEx.WhenTrueOnce(property, lifetime, handler);
}
}
