// Stand-in for the vendor platform's RiderMarkupSuppressor: holds back the highlighters of a
// document's markup session while it is suppressed (while the user types, for example); once the
// last suppression ends, those who wait for the release are told.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public sealed class RiderMarkupSuppressor
  {
    private readonly Lifetime myLifetime;
    private readonly List<Action> myOnRelease = new List<Action>();
    private int mySuppressions;

    public RiderMarkupSuppressor(Lifetime lifetime) { myLifetime = lifetime; }

    public bool IsSuppressed
    {
      get { lock (myOnRelease) return mySuppressions > 0; }
    }

    /// <summary>Suppresses the session for the lifetime given.</summary>
    public void Suppress(Lifetime lifetime) => lifetime.Bracket(() => { lock (myOnRelease) mySuppressions++; }, Release);

    /// <summary>Calls the action each time the last suppression ends, while the session lives.</summary>
    public void OnRelease(Action action)
    {
      lock (myOnRelease) myOnRelease.Add(action);
    }

    private void Release()
    {
      List<Action> actions;
      lock (myOnRelease)
      {
        if (--mySuppressions > 0 || !myLifetime.IsAlive) return;
        actions = new List<Action>(myOnRelease);
      }
      foreach (var action in actions) action();
    }
  }
}
