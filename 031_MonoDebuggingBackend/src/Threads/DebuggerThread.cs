/*
 * Debugger-side wrapper around one engine thread. Id, name and active exception come from a
 * physical adapter built by the shims factory. Suspension, freezing and activation are delegated
 * to the threads manager. The call stack is a session timestamped value built through the factory.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.Threads {
  public class DebuggerThread<TThread> : IThread<TThread> {
    private readonly IThreadsManager<TThread> myThreadsManager;
    private readonly TimestampedValue<ICallStack> myCallStack;
    private readonly IDebuggerSessionInternal session;

    /// <summary>
    /// Id is read from the adapter on every access, and equality and hashing both rely on it.
    /// </summary>
    public long Id => PhysicalAdapter.GetId();
    public string Name => PhysicalAdapter.GetName();
    public ICallStack CallStack => myCallStack.Value;

    public IThreadPhysicalAdapter PhysicalAdapter { get; }

    public bool IsActive => myThreadsManager.ActiveThread?.Id == Id;
    public bool IsSuspended() => myThreadsManager.IsThreadSuspended(this);
    // A frozen thread is one the debugger holds suspended; runtimes that cannot freeze have none.
    public bool IsFrozen() => myThreadsManager.CanFreezeThreads() && IsSuspended();
    /// <summary>
    /// Passes the engine thread, not this wrapper. The base ThreadsManager throws
    /// NotSupportedException unless a subclass overrides SetThreadFrozen.
    /// </summary>
    public void SetFrozen(bool frozen) => myThreadsManager.SetThreadFrozen(Thread, frozen);
    public TThread Thread { get; }

    public void SetActive() => myThreadsManager.SetActiveThread(this);

    public IValueReference ActiveException => PhysicalAdapter.GetActiveExceptionReference();

    public DebuggerThread(TThread physicalThread, IThreadsManager<TThread> threadsManager,
                          IThreadShimsFactory<TThread> threadShimsFactory,
                          [NotNull] IDebuggerSessionInternal session) {
      myThreadsManager = threadsManager;
      // The factory receives this instance before Thread, the session field and the call stack are
      // assigned.
      PhysicalAdapter = threadShimsFactory.CreatePhysicalAdapter(this);
      this.session = session;
      Thread = physicalThread;
      myCallStack = session.CreateTimestampedValue(() => threadShimsFactory.CreateCallStack(this));
    }

    public override string ToString() => $"{Id}@{Name}";

    /// <summary>
    /// Two distinct wrapper objects are equal when they report the same id within the same session.
    /// </summary>
    protected bool Equals(DebuggerThread<TThread> other) {
      return Id == other.Id && Equals(session, other.session);
    }

    public override bool Equals(object obj) {
      if (obj is null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((DebuggerThread<TThread>) obj);
    }

    public override int GetHashCode() {
      unchecked {
        return (Id.GetHashCode() * 397) ^ (session != null ? session.GetHashCode() : 0);
      }
    }
  }
}
