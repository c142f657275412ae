// Stand-in for the vendor platform's transaction over the settings layers: the changes of the
// layers that a nested transaction makes, applied at its commit.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class SettingsMountPointsTransaction
  {
    private readonly List<Action> myChanges = new List<Action>();

    public void Add(Action change) { lock (myChanges) myChanges.Add(change); }

    public void Commit()
    {
      Action[] changes;
      lock (myChanges) { changes = myChanges.ToArray(); myChanges.Clear(); }
      foreach (var change in changes) change();
    }
  }
}
