// Stand-in for the vendor platform's Lifetime: a cheap handle to a LifetimeDefinition that code
// subscribes termination actions to. The default value is the eternal lifetime.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Lifetimes
{
  public readonly struct Lifetime : IEquatable<Lifetime>, ILifetime
  {
    private readonly LifetimeDefinition myDefinition;

    internal Lifetime(LifetimeDefinition definition) { myDefinition = definition; }

    internal LifetimeDefinition Definition => myDefinition ?? LifetimeDefinition.EternalDefinition;

    public static Lifetime Eternal => default;
    public static readonly Lifetime Terminated = CreateTerminated();

    private static Lifetime CreateTerminated()
    {
      var def = new LifetimeDefinition { Id = "Terminated" };
      def.Terminate();
      return def.Lifetime;
    }

    public static LifetimeDefinition Define() => new LifetimeDefinition();
    public static LifetimeDefinition Define(string id) => new LifetimeDefinition { Id = id };
    public static LifetimeDefinition Define(Lifetime lifetime, string id = null) => new LifetimeDefinition(lifetime) { Id = id };

    public static LifetimeDefinition Define(Lifetime parent, string id, Action<LifetimeDefinition> atomicAction)
    {
      return new LifetimeDefinition(parent, atomicAction) { Id = id };
    }

    public static LifetimeDefinition DefineIntersection(params Lifetime[] lifetimes)
    {
      var def = new LifetimeDefinition();
      foreach (var lifetime in lifetimes) lifetime.Definition.AttachNested(def);
      return def;
    }

    public static Lifetime Intersect(params Lifetime[] lifetimes) => DefineIntersection(lifetimes).Lifetime;
    public Lifetime Intersect(Lifetime other) => DefineIntersection(this, other).Lifetime;

    public LifetimeStatus Status => Definition.Status;
    public bool IsAlive => Definition.Status == LifetimeStatus.Alive;
    public bool IsNotAlive => !IsAlive;
    /// <summary>Whether the lifetime has ended (its terminations all ran).</summary>
    public bool IsTerminated => Definition.Status == LifetimeStatus.Terminated;
    public bool IsEternal => Definition.IsEternal;
    public string Id
    {
      get => Definition.Id;
      set => Definition.Id = value;
    }
    public CancellationToken ToCancellationToken() => Definition.Token;
    public static implicit operator CancellationToken(Lifetime lifetime) => lifetime.Definition.Token;

    public LifetimeDefinition CreateNested() => new LifetimeDefinition(this);

    public Lifetime OnTermination(Action action)
    {
      if (!TryOnTermination(action))
      {
        action();
      }
      return this;
    }

    public Lifetime OnTermination(IDisposable disposable)
    {
      if (!TryOnTermination(disposable))
      {
        disposable.Dispose();
      }
      return this;
    }

    public bool TryOnTermination(Action action) => Definition.TryAdd(action);
    public bool TryOnTermination(IDisposable disposable) => Definition.TryAdd(disposable);
    public void AddAction(Action action) => OnTermination(action);
    public void AddDispose(IDisposable disposable) => OnTermination(disposable);

    public void AddBracket(Action opening, Action closing) => Bracket(opening, closing);

    public void Bracket(Action opening, Action closing)
    {
      ThrowIfNotAlive();
      opening();
      OnTermination(closing);
    }

    public T Bracket<T>(Func<T> opening, Action closing)
    {
      ThrowIfNotAlive();
      var result = opening();
      OnTermination(closing);
      return result;
    }

    public void Bracket<T>(Func<T> opening, Action<T> closing)
    {
      ThrowIfNotAlive();
      var value = opening();
      OnTermination(() => closing(value));
    }

    /// <summary>Opens while the lifetime is alive and closes what was opened when it ends; false if it had ended.</summary>
    public bool TryBracket<T>(Func<T> opening, Action<T> closing)
    {
      if (!IsAlive) return false;
      var opened = opening();
      if (!TryOnTermination(() => closing(opened)))
      {
        closing(opened);
        return false;
      }
      return true;
    }

    public bool TryBracket(Action opening, Action closing)
    {
      if (!IsAlive) return false;
      opening();
      if (!TryOnTermination(closing))
      {
        closing();
        return false;
      }
      return true;
    }

    public T KeepAlive<T>(T disposable) where T : IDisposable
    {
      OnTermination(disposable);
      return disposable;
    }

    /// <summary>Runs the code of a using block under this lifetime: see LifetimeDefinition.ExecuteIfAliveCookie.</summary>
    public LifetimeDefinition.ExecuteIfAliveCookie UsingExecuteIfAlive(bool allowTerminationUnderExecution = false) =>
      Definition.UsingExecuteIfAlive(allowTerminationUnderExecution);

    public void ThrowIfNotAlive()
    {
      if (!IsAlive) throw new OperationCanceledException("Lifetime is not alive: " + this);
    }

    public void Execute(Action action)
    {
      ThrowIfNotAlive();
      action();
    }

    public T Execute<T>(Func<T> action)
    {
      ThrowIfNotAlive();
      return action();
    }

    /// <summary>A cookie whose Succeed tells whether the lifetime was alive when it was taken.</summary>
    public ExecuteIfAliveCookie UsingExecuteIfAlive() => new ExecuteIfAliveCookie(IsAlive);

    public readonly struct ExecuteIfAliveCookie : IDisposable
    {
      internal ExecuteIfAliveCookie(bool succeed) { Succeed = succeed; }

      public bool Succeed { get; }

      /// <summary>
      /// Disposing does nothing in this stub, so a cookie never holds off termination, unlike the
      /// platform's cookie, which keeps the lifetime from finishing its termination until the
      /// cookie is disposed.
      /// </summary>
      public void Dispose() { }

      public static implicit operator bool(ExecuteIfAliveCookie cookie) => cookie.Succeed;
    }

    /// <summary>Runs the action when the lifetime is alive; the result tells whether it ran.</summary>
    public ExecuteIfAliveCookie TryExecute(Action action)
    {
      if (!IsAlive) return new ExecuteIfAliveCookie(false);
      action();
      return new ExecuteIfAliveCookie(true);
    }

    public static void Using(Action<Lifetime> action)
    {
      using (var def = new LifetimeDefinition()) action(def.Lifetime);
    }

    public static T Using<T>(Func<Lifetime, T> action)
    {
      using (var def = new LifetimeDefinition()) return action(def.Lifetime);
    }

    public static async Task UsingAsync(Func<Lifetime, Task> action)
    {
      using (var def = new LifetimeDefinition()) await action(def.Lifetime);
    }


    /// <summary>As CreateTerminatedAfter(timeSpan); the scheduler (null: the default one) is where it ends.</summary>
    public Lifetime CreateTerminatedAfter(TimeSpan timeSpan, System.Threading.Tasks.TaskScheduler scheduler) => CreateTerminatedAfter(timeSpan);

    /// <summary>
    /// The overload that takes a scheduler ends up here, so this stub ignores that scheduler and a
    /// thread-pool timer ends the lifetime, whereas the platform's version ends it on the given
    /// scheduler.
    /// </summary>
    public Lifetime CreateTerminatedAfter(TimeSpan timeSpan)
    {
      var def = CreateNested();
      var timer = new Timer(_ => def.Terminate(), null, timeSpan, Timeout.InfiniteTimeSpan);
      def.Lifetime.OnTermination(timer);
      return def.Lifetime;
    }

    /// <summary>A task completion source that is cancelled when the lifetime terminates.</summary>
    public TaskCompletionSource<T> CreateTaskCompletionSource<T>()
    {
      var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
      if (!TryOnTermination(() => source.TrySetCanceled())) source.TrySetCanceled();
      return source;
    }

    public Task Start(TaskScheduler scheduler, Action action, TaskCreationOptions options = TaskCreationOptions.None) =>
      Task.Factory.StartNew(action, ToCancellationToken(), options, scheduler);

    public Task<T> Start<T>(TaskScheduler scheduler, Func<T> action, TaskCreationOptions options = TaskCreationOptions.None) =>
      Task.Factory.StartNew(action, ToCancellationToken(), options, scheduler);

    /// <summary>Runs the work on the thread pool, cancelled when the lifetime ends.</summary>
    public Task StartBackgroundAsync(Func<Task> action) => Task.Run(action, this);

    public bool Equals(Lifetime other) => ReferenceEquals(Definition, other.Definition);
    public override bool Equals(object obj) => obj is Lifetime other && Equals(other);
    public override int GetHashCode() => Definition.GetHashCode();
    public static bool operator ==(Lifetime a, Lifetime b) => a.Equals(b);
    public static bool operator !=(Lifetime a, Lifetime b) => !a.Equals(b);
    public override string ToString() => IsEternal ? "Lifetime `Eternal`" : "Lifetime of " + Definition;
  }
}
