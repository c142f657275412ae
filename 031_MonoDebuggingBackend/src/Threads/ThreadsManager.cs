/*
 * Keeps one debugger thread wrapper per engine thread and tracks which wrapper is active.
 * Subclasses list the engine threads and perform the continue operations. This base class caches
 * wrappers, guards the cache and the active thread with one lock, and raises the session's
 * debuggee timestamp after each continue. It also maps the non-generic manager interface onto the
 * generic members.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Client;

namespace Mono.Debugging.Backend.Threads {
  public abstract class ThreadsManager<TThread> : IThreadsManager<TThread> {
    private readonly IThreadShimsFactory<TThread> myThreadShimsFactory;
    private readonly IDebuggerSessionInternal mySession;
    private readonly object myLock = new object();

    /// <summary>
    /// Entries are added on first lookup and never removed here, so a wrapper keeps its identity
    /// for as long as its engine thread is passed in.
    /// </summary>
    private readonly IDictionary<TThread, IThread<TThread>> myThreadsCache =
      new Dictionary<TThread, IThread<TThread>>();

    private IThread<TThread> myActiveThread;

    protected ThreadsManager(IThreadShimsFactory<TThread> threadShimsFactory,
                             IDebuggerSessionInternal session) {
      myThreadShimsFactory = threadShimsFactory;
      mySession = session;
    }

    public IThread<TThread> GetThread(TThread thread) {
      lock (myLock) {
        return DoGetThread(thread);
      }
    }

    public IThread<TThread> GetThreadById(long id) {
      lock (myLock) {
        // Reading Threads takes myLock again, which works because lock is reentrant. An id with no
        // match yields null.
        return Threads.FirstOrDefault(thread => thread.Id == id);
      }
    }

    /// <summary>
    /// Callers must hold myLock. A null engine thread maps to null; otherwise the cached wrapper is
    /// returned, or a new one is created and stored.
    /// </summary>
    [CanBeNull]
    [ContractAnnotation("thread: null => null; thread: notnull => notnull")]
    private IThread<TThread> DoGetThread([CanBeNull] TThread thread) {
      if (thread is null) {
        return null;
      }

      if (myThreadsCache.TryGetValue(thread, out var cachedThread)) {
        return cachedThread;
      }

      var debuggerThread = new DebuggerThread<TThread>(thread, this, myThreadShimsFactory, mySession);
      myThreadsCache[thread] = debuggerThread;
      return debuggerThread;
    }

    public IReadOnlyList<IThread<TThread>> Threads {
      get {
        lock (myLock) {
          // Each call asks the engine for its current threads and builds a fresh list, reusing
          // cached wrappers.
          return GetEngineThreads().Select(DoGetThread).ToList();
        }
      }
    }

    public IThread<TThread> ActiveThread {
      get {
        lock (myLock) {
          return myActiveThread;
        }
      }
    }

    public void SetActiveThread(IThread<TThread> thread) {
      lock (myLock) {
        myActiveThread = thread;
      }
    }

    /// <summary>
    /// An id that matches no current thread sets the active thread to null.
    /// </summary>
    public void SetActiveThread(long threadId) {
      var thread = GetThreadById(threadId);
      SetActiveThread(thread);
    }

    public void SetActiveThread(TThread thread) {
      var threadToSet = GetThread(thread);
      SetActiveThread(threadToSet);
    }

    public abstract void SetOtherThreadsToRunState(TThread thread);
    public abstract bool IsThreadSuspended(TThread thread);
    protected abstract IReadOnlyList<TThread> GetEngineThreads();
    protected abstract void ContinueAllThreads();
    protected abstract void Continue();
    protected abstract void ContinueSingleThread(IThread<TThread> threadToResume);

    /// <summary>
    /// The timestamp is raised only after the engine continue returns; if that call throws, the
    /// timestamp is left unchanged.
    /// </summary>
    public void ContinueAllThreadsWithTimeStamp() {
      ContinueAllThreads();
      mySession.IncrementDebuggeeTimestamp();
    }

    public void ContinueWithTimeStamp() {
      Continue();
      mySession.IncrementDebuggeeTimestamp();
    }

    public void ContinueSingleThreadWithTimeStamp(IThread<TThread> threadToResume) {
      ContinueSingleThread(threadToResume);
      mySession.IncrementDebuggeeTimestamp();
    }

    public bool IsThreadSuspended(IThread<TThread> thread) => IsThreadSuspended(thread.Thread);

    public virtual bool CanFreezeThreads() => false;

    public virtual void SetThreadFrozen(TThread thread, bool frozen) =>
      throw new System.NotSupportedException("The runtime does not freeze single threads");

    Client.Threads.IThread IThreadsManager.GetThreadById(long id) => GetThreadById(id);
    Client.Threads.IThread IThreadsManager.ActiveThread => ActiveThread;
    IReadOnlyList<Client.Threads.IThread> IThreadsManager.Threads => Threads;
  }
}
