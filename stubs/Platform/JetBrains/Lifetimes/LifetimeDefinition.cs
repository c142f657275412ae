// Stand-in for the vendor platform's LifetimeDefinition: the owner of a lifetime, which runs the
// lifetime's termination actions (last added, first run) when it is terminated. Nested
// definitions end with their parent.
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

    public LifetimeDefinition() { }

    /// <summary>Tells whether the lifetime was alive when the cookie was taken.</summary>
    public readonly struct ExecuteIfAliveCookie : IDisposable
    {
      public ExecuteIfAliveCookie(bool succeed) => Succeed = succeed;
      public bool Succeed { get; }
      public void Dispose() { }
    }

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
        myStatus = LifetimeStatus.Terminating;
        actions = new List<object>(myActions);
        myActions.Clear();
      }
      try { myCts.Cancel(); } catch (Exception) { }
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

    public override string ToString() => $"LifetimeDefinition `{Id ?? "<noname>"}` [{Status}]";
  }
}
