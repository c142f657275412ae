// Stand-in for the vendor platform's DefaultDaemon: counts the invalidations of the analysis and
// tells of them.
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon
{
  public abstract class DefaultDaemon : IDaemon
  {
    public ISignal<string> Invalidated { get; } = new Signal<string>();

    public ISignal<DaemonStateChangedEventArgs> DaemonStateChanged { get; } = new Signal<DaemonStateChangedEventArgs>();

    public virtual void Invalidate(string reason) => Invalidated.Fire(reason);

    private int mySuspended;

    /// <summary>Whether a run that must not compete with the daemon holds it suspended.</summary>
    public bool IsSuspended => System.Threading.Volatile.Read(ref mySuspended) > 0;

    /// <summary>Holds the daemon suspended until the cookie is disposed.</summary>
    public System.IDisposable Suspend()
    {
      System.Threading.Interlocked.Increment(ref mySuspended);
      return JetBrains.DataFlow.Disposable.CreateAction(() => System.Threading.Interlocked.Decrement(ref mySuspended));
    }

    public virtual void Invalidate(string reason, JetBrains.DocumentModel.IDocument document) => Invalidate(reason);
  }
}
