// Stand-in for the vendor platform's SignalWithDelegates: a signal that asks a handler before it
// listens (which may refuse it) and tells of each listener after it starts and stops listening; a
// handler's failure goes to the signal's logger.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.DataFlow
{
  public class SignalWithDelegates<T> : ISignal<T>
  {
    private readonly List<Action<T>> myHandlers = new List<Action<T>>();
    private readonly ILogger myLogger;

    public SignalWithDelegates(string id, ILogger logger)
    {
      Id = id;
      myLogger = logger;
    }

    public string Id { get; }
    public Func<Action<T>, bool> BeforeAdviseHandler { get; set; }
    public Action<Action<T>> AfterAdviseHandler { get; set; }
    public Action<Action<T>> AfterUnadviseHandler { get; set; }

    public void Advise(Lifetime lifetime, Action<T> handler)
    {
      if (BeforeAdviseHandler != null && !BeforeAdviseHandler(handler)) return;
      lifetime.Bracket(() =>
      {
        lock (myHandlers) myHandlers.Add(handler);
        AfterAdviseHandler?.Invoke(handler);
      }, () =>
      {
        lock (myHandlers) myHandlers.Remove(handler);
        AfterUnadviseHandler?.Invoke(handler);
      });
    }

    public void Fire(T value) => Fire(value, null);

    public void Fire(T value, object cookie)
    {
      Action<T>[] handlers;
      lock (myHandlers) handlers = myHandlers.ToArray();
      foreach (var handler in handlers)
      {
        try
        {
          handler(value);
        }
        catch (Exception e)
        {
          myLogger.Error(e);
        }
      }
    }
  }
}
