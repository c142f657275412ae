// Stand-in for the vendor platform's helpers of data-flow property changes.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyChangeEx
  {
    /// <summary>Calls the handler for each change whose new value is not null.</summary>
    public static void Advise_NewNotNull<T>(this ISource<PropertyChangedEventArgs<T>> change, Lifetime lifetime, Action<PropertyChangedEventArgs<T>> handler) =>
      change.Advise(lifetime, args =>
      {
        if (args.HasNew && args.New != null) handler(args);
      });

    /// <summary>Calls the handler for each change that carries a new value.</summary>
    public static void Advise_HasNew<T>(this ISource<PropertyChangedEventArgs<T>> change, Lifetime lifetime, Action<PropertyChangedEventArgs<T>> handler) =>
      change.Advise(lifetime, args =>
      {
        if (args.HasNew) handler(args);
      });

    /// <summary>Calls the handler for each value of the source, which it does not take.</summary>
    public static void Advise<T>(this ISource<T> source, Lifetime lifetime, Action handler) => source.Advise(lifetime, _ => handler());

    /// <summary>The old value, or null when the change has none.</summary>
    public static object GetOldOrNull<T>(this PropertyChangedEventArgs<T> args) => args.HasOld ? args.Old : null;

    /// <summary>The new value, or null when the change has none.</summary>
    public static T GetNewOrNull<T>(this PropertyChangedEventArgs<T> args) => args.HasNew ? args.New : default;

    /// <summary>Calls the handler with the value each time it meets the condition (at once if it does now).</summary>
    public static void When<T>(this IProperty<T> property, Lifetime lifetime, Func<T, bool> condition, Action<T> handler) =>
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew && condition(args.New)) handler(args.New);
      });

    /// <summary>Calls the handler once, when the value is first true (at once if it already is).</summary>
    public static void WhenTrueOnce(this IProperty<bool> property, Lifetime lifetime, Action handler)
    {
      var once = lifetime.CreateNested();
      property.Change.Advise(once.Lifetime, args =>
      {
        if (!args.HasNew || !args.New || !once.Lifetime.IsAlive) return;
        once.Terminate();
        handler();
      });
    }

    /// <summary>Calls the handler each time the value becomes true, with a lifetime that ends when it stops being true.</summary>
    /// <summary>Calls the handler at each change, without its value.</summary>
    public static void Advise_NoAcknowledgement<T>(this ISource<PropertyChangedEventArgs<T>> change, Lifetime lifetime, Action handler) =>
      change.Advise(lifetime, _ => handler());

    /// <summary>Calls the handler each time the property becomes false (now, if it is), with a lifetime that ends when it becomes true.</summary>
    public static void WhenFalse(this IProperty<bool> property, Lifetime lifetime, Action<Lifetime> handler)
    {
      LifetimeDefinition current = null;
      property.Change.Advise(lifetime, args =>
      {
        if (!args.HasNew) return;
        if (!args.New && current == null)
        {
          current = lifetime.CreateNested();
          handler(current.Lifetime);
        }
        else if (args.New && current != null)
        {
          current.Terminate();
          current = null;
        }
      });
    }

    public static void WhenTrue(this IProperty<bool> property, Lifetime lifetime, Action<Lifetime> handler)
    {
      LifetimeDefinition current = null;
      property.Change.Advise(lifetime, args =>
      {
        if (!args.HasNew) return;
        if (args.New && current == null)
        {
          current = lifetime.CreateNested();
          handler(current.Lifetime);
        }
        else if (!args.New && current != null)
        {
          current.Terminate();
          current = null;
        }
      });
    }

    /// <summary>Calls the handler with the value (now, when it has one, and after each change), with a lifetime that ends at the next change.</summary>
    public static void ForEachValue<T>(this IProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler)
    {
      var values = new SequentialLifetimes(lifetime);
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) values.Next(valueLifetime => handler(valueLifetime, args.New));
      });
    }
  }
}
