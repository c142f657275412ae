// Stand-in for the vendor platform's AsyncChannel: a bounded queue that senders await while it is full
// and readers await while it is empty, closed when its lifetime ends.
using System;
using System.Threading.Channels;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Threading
{
  public class AsyncChannel<T>
  {
    private readonly Channel<T> myChannel;
    private readonly Lifetime myLifetime;

    public AsyncChannel(Lifetime lifetime, int capacity)
    {
      myLifetime = lifetime;
      myChannel = Channel.CreateBounded<T>(capacity);
      lifetime.OnTermination(() => myChannel.Writer.TryComplete());
    }

    public Task SendAsync(T value) => myChannel.Writer.WriteAsync(value, myLifetime).AsTask();

    public bool TryReceive(out T value) => myChannel.Reader.TryRead(out value);

    /// <summary>Completes with true once a value waits, with false once the channel or the lifetime ends.</summary>
    public async Task<bool> WaitToReceiveAsync(Lifetime lifetime)
    {
      try { return await myChannel.Reader.WaitToReadAsync(lifetime); }
      catch (OperationCanceledException) { return false; }
    }
  }
}
