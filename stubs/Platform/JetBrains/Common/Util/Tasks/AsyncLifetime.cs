// Stand-in for the vendor platform's AsyncLifetime: a lifetime whose tasks are cancelled through
// its token when it ends.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.Tasks
{
  public sealed class AsyncLifetime
  {
    public AsyncLifetime(Lifetime lifetime, string id)
    {
      Lifetime = lifetime;
      Id = id;
    }

    public Lifetime Lifetime { get; }
    public string Id { get; }
    public CancellationToken Token => Lifetime.ToCancellationToken();

    public static implicit operator Lifetime(AsyncLifetime asyncLifetime) => asyncLifetime.Lifetime;

    /// <summary>Starts the task while the lifetime is alive; else the returned task is cancelled.</summary>
    public Task TrackTask(Func<Task> start) => Lifetime.IsAlive ? start() : Task.FromCanceled(new CancellationToken(true));

    public Task<T> TrackTask<T>(Func<Task<T>> start) => Lifetime.IsAlive ? start() : Task.FromCanceled<T>(new CancellationToken(true));
  }
}
