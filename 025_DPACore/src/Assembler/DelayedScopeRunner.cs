/*
 * Holds registered actions back until Run and forwards values from other threads onto the main
 * thread. OnRun queues actions under a lock until Run drains them once; after that, OnRun runs
 * each action straight away. Each adapter advises its source for the main-thread lifetime and sets
 * its own copy through OnMainThread.
 */
using System;
using System.Collections.Generic;
using DPA.Core.Util;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.Assembler
{
  /// <summary>
  /// Runs a scope in the IDE: the actions registered to run with the scope wait until Run is called
  /// (on the main thread), and signals and properties of other threads are handed on on the main
  /// thread, while the scope's main-thread lifetime lasts.
  /// </summary>
  public class DelayedScopeRunner : IScopeRunner
  {
    private readonly IShellLocks myLocks;
    private readonly Lifetime myLifetime;
    private readonly List<Action> myActions = new List<Action>();
    /// <summary>
    /// Flipped once, inside the lock on myActions, so an action is either queued before Run takes
    /// the queue or run directly, never both and never neither.
    /// </summary>
    private bool myIsRun;

    public DelayedScopeRunner(IShellLocks locks, MainThreadLifetime mainThreadLifetime)
    {
      myLocks = locks;
      myLifetime = mainThreadLifetime.Lifetime;
    }

    public void Run()
    {
      List<Action> actions;
      lock (myActions)
      {
        if (myIsRun) return;
        myIsRun = true;
        actions = new List<Action>(myActions);
        myActions.Clear();
      }
      // The actions run outside the lock. An OnRun from another thread meanwhile is not blocked,
      // and because myIsRun is already set it runs its action itself.
      foreach (var action in actions) action();
    }

    public void OnRun(Action action)
    {
      lock (myActions)
      {
        if (!myIsRun)
        {
          myActions.Add(action);
          return;
        }
      }
      action();
    }

    public ISignal<T> GetMainThreadSignal<T>(ISignal<T> sourceSignal)
    {
      var signal = new Signal<T>();
      sourceSignal.Advise(myLifetime, value => OnMainThread(() => signal.Fire(value)));
      return signal;
    }

    public IViewableProperty<T> GetMainThreadProperty<T>(IViewableProperty<T> sourceProperty)
    {
      var property = new ViewableProperty<T>();
      sourceProperty.Advise(myLifetime, value => OnMainThread(() => property.Value = value));
      return property;
    }

    public JetBrains.DataFlow.IProperty<T> GetMainThreadProperty<T>(string name, Func<JetBrains.DataFlow.IProperty<T>> bind, T defaultValue = default)
    {
      var property = new JetBrains.DataFlow.Property<T>(name, defaultValue);
      // The source is bound only once Run has happened. Its current value is copied first, so the
      // property does not keep the default until the next change.
      OnRun(() =>
      {
        var source = bind();
        if (source.HasValue) property.Value = source.Value;
        source.Change.Advise(myLifetime, args =>
        {
          if (args.HasNew) OnMainThread(() => property.Value = args.New);
        });
      });
      return property;
    }

    private void OnMainThread(Action action)
    {
      // Runs inline when already on the main thread; otherwise the action is queued under the
      // main-thread lifetime.
      if (myLocks.IsOnMainThread()) action();
      else myLocks.ExecuteOrQueue(myLifetime, nameof(DelayedScopeRunner), action);
    }
  }
}
