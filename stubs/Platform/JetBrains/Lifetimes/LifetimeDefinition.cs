// Stand-in for the vendor platform's LifetimeDefinition: the owner of a lifetime, which runs the
// lifetime's termination actions (last added, first run) when it is terminated. Nested
// definitions end with their parent. Termination first marks the lifetime as canceling and waits
// for the code running under UsingExecuteIfAlive cookies to finish.
using System;
using System.Collections.Generic;
using System.Threading;

namespace JetBrains.Lifetimes
{
  public class LifetimeDefinition : IDisposable
  {
    internal static readonly LifetimeDefinition EternalDefinition = new LifetimeDefinition { myEternal = true };

    private readonly object myLock = new object();
    private readonly List<object> myActions = new List<object>();
    private readonly CancellationTokenSource myCts = new CancellationTokenSource();
    private bool myEternal;
    private LifetimeStatus myStatus = LifetimeStatus.Alive;
    private int myExecutingCount;

    public LifetimeDefinition() { }

    public LifetimeDefinition(Lifetime parent) : this(parent, null) { }

    public LifetimeDefinition(Lifetime parent, Action<LifetimeDefinition> atomicAction)
    {
      parent.Definition.AttachNested(this);
      if (atomicAction != null)
      {
        try { atomicAction(this); }
        catch { Terminate(); throw; }
      }
    }

    public string Id { get; set; }
    public Lifetime Lifetime => new Lifetime(this);
    public LifetimeStatus Status { get { lock (myLock) return myStatus; } }
    public bool IsEternal => myEternal;

    /// <summary>Whether termination goes ahead without waiting for the code running under the lifetime (such as the code that terminates it).</summary>
    public bool AllowTerminationUnderExecution { get; set; }
    public bool IsTerminated => Status == LifetimeStatus.Terminated;
    public int ExecutingCount => Volatile.Read(ref myExecutingCount);

    /// <summary>
    /// How long termination waits for the running executions: forever, or five seconds, after
    /// which FailFast ends the process and Default goes on with the termination.
    /// </summary>
    public LifetimeTerminationTimeoutKind TerminationTimeoutKind { get; set; }
    internal CancellationToken Token => myEternal ? CancellationToken.None : myCts.Token;

    internal void AttachNested(LifetimeDefinition nested)
    {
      if (!TryAdd(nested)) nested.Terminate();
    }

    internal bool TryAdd(object action)
    {
      if (myEternal) return true;
      lock (myLock)
      {
        if (myStatus != LifetimeStatus.Alive) return false;
        myActions.Add(action);
        return true;
      }
    }

    public void Terminate()
    {
      if (myEternal) return;
      List<object> actions;
      lock (myLock)
      {
        if (myStatus != LifetimeStatus.Alive) return;
        myStatus = LifetimeStatus.Canceling;
      }
      try { myCts.Cancel(); } catch (Exception) { }
      if (!AllowTerminationUnderExecution) WaitForExecutions();
      lock (myLock)
      {
        myStatus = LifetimeStatus.Terminating;
        actions = new List<object>(myActions);
        myActions.Clear();
      }
      for (var i = actions.Count - 1; i >= 0; i--)
      {
        try
        {
          switch (actions[i])
          {
            case Action action: action(); break;
            case LifetimeDefinition nested: nested.Terminate(); break;
            case IDisposable disposable: disposable.Dispose(); break;
          }
        }
        catch (Exception e)
        {
          Console.Error.WriteLine("Lifetime termination action failed: " + e);
        }
      }
      lock (myLock) myStatus = LifetimeStatus.Terminated;
    }

    public void Dispose() => Terminate();

    private void WaitForExecutions()
    {
      var waitForever = TerminationTimeoutKind == LifetimeTerminationTimeoutKind.WaitForeverAndReportNotification;
      if (SpinWait.SpinUntil(() => ExecutingCount == 0, waitForever ? Timeout.InfiniteTimeSpan : TimeSpan.FromSeconds(5))) return;
      var message = $"{this}: {ExecutingCount} executions still run after the termination timeout";
      if (TerminationTimeoutKind == LifetimeTerminationTimeoutKind.FailFast) Environment.FailFast(message);
      Console.Error.WriteLine(message);
    }

    internal ExecuteIfAliveCookie UsingExecuteIfAlive(bool allowTerminationUnderExecution)
    {
      if (myEternal) return new ExecuteIfAliveCookie(null, true);
      lock (myLock)
      {
        if (myStatus != LifetimeStatus.Alive) return new ExecuteIfAliveCookie(null, false);
        // An execution that allows termination under it is not waited for.
        if (allowTerminationUnderExecution) return new ExecuteIfAliveCookie(null, true);
        Interlocked.Increment(ref myExecutingCount);
        return new ExecuteIfAliveCookie(this, true);
      }
    }

    /// <summary>Marks code that runs while the lifetime is alive; termination waits until it is disposed.</summary>
    public readonly struct ExecuteIfAliveCookie : IDisposable
    {
      private readonly LifetimeDefinition myDefinition;

      internal ExecuteIfAliveCookie(LifetimeDefinition definition, bool succeed)
      {
        myDefinition = definition;
        Succeed = succeed;
      }

      public bool Succeed { get; }

      public void Dispose()
      {
        if (myDefinition != null) Interlocked.Decrement(ref myDefinition.myExecutingCount);
      }
    }

    public override string ToString() => $"LifetimeDefinition `{Id ?? "<noname>"}` [{Status}]";

    /// <summary>What a termination that waits too long reports about the lifetime; null while nobody asks.</summary>
    public static AdditionalDiagnosticsInfo AdditionalDiagnostics { get; set; }

    public sealed class AdditionalDiagnosticsInfo
    {
      public AdditionalDiagnosticsInfo(bool suppressExceptions, Func<LifetimeDefinition, System.Threading.Tasks.Task<string>> getDiagnostics)
      {
        SuppressExceptions = suppressExceptions;
        GetDiagnostics = getDiagnostics;
      }

      public bool SuppressExceptions { get; }
      public Func<LifetimeDefinition, System.Threading.Tasks.Task<string>> GetDiagnostics { get; }
    }
  }
}
