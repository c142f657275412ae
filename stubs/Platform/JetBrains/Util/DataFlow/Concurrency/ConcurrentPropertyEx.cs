// Stand-in for the vendor platform's helpers of concurrent properties.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Util.DataFlow.Concurrency
{
  public static class ConcurrentPropertyEx
  {
    /// <summary>A concurrent view of the property.</summary>
    public static IConcurrentProperty<T> ToConcurrentProperty<T>(this IReadonlyProperty<T> property) => new PropertyView<T>(property);

    /// <summary>Calls the handler with the current value, then with each new one, for the lifetime.</summary>
    public static void Advise<T>(this IConcurrentProperty<T> property, Lifetime lifetime, Action<T> handler) => property.View(lifetime, handler);

    /// <summary>
    /// Calls the handler for the value, if any, and for each new one that is not null, with a
    /// lifetime that ends when the value changes.
    /// </summary>
    public static void View<T>(this IConcurrentProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler)
    {
      var lifetimes = new SequentialLifetimes(lifetime);
      property.View(lifetime, value =>
      {
        var valueLifetime = lifetimes.Next();
        if (value != null) handler(valueLifetime, value);
      });
    }

    /// <summary>Completes when the value (now or later) satisfies the condition; is cancelled with the lifetime.</summary>
    public static Task NextValueAsync<T>(this IConcurrentProperty<T> property, Lifetime lifetime, Func<T, bool> condition)
    {
      var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
      var definition = lifetime.CreateNested();
      definition.Lifetime.OnTermination(() => done.TrySetCanceled());
      property.View(definition.Lifetime, value =>
      {
        if (!condition(value)) return;
        done.TrySetResult();
        Task.Run(definition.Terminate);
      });
      return done.Task;
    }

    private sealed class PropertyView<T> : IConcurrentProperty<T>
    {
      private readonly IReadonlyProperty<T> myProperty;
      public PropertyView(IReadonlyProperty<T> property) { myProperty = property; }
      public T Value => myProperty.Value;
      public void View(Lifetime lifetime, Action<T> handler) => myProperty.Advise(lifetime, handler);
    }
  }
}
