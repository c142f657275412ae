using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.ProfilingSessions.ShellComponents.RecentSnapshots.Storage;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

public class RecentSnapshotsTests
{
  // The shell creates the recent snapshots' storage over its live settings file: a snapshot added
  // to it is told to the storage's listeners, a storage that opens the file again lists it with its
  // name, state and size, and removing it takes it off the list.
  [Fact]
  public void AddedSnapshotIsListedAgainFromTheLiveFile()
  {
    var root = Path.Combine(Path.GetTempPath(), "recent-" + Path.GetRandomFileName());
    var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
    Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(root, "data")).FullName);
    var snapshot = FileSystemPath.Parse(Path.Combine(root, "app.dtp"));
    File.WriteAllText(snapshot.FullPath, "data");
    try
    {
      using (var first = Lifetime.Define())
      {
        var storage = Compose(first.Lifetime);
        var changes = new List<RecentSnapshotStorageChange>();
        storage.Changed.Advise(first.Lifetime, changes.Add);
        storage.AddSnapshot(snapshot, new RecentSnapshotInfoReader(), false);
        JetDispatcher.RunOrSleep(() => !changes.Any(change => change.Added.Any()), TimeSpan.FromSeconds(10));
        Assert.Equal(snapshot, changes.SelectMany(change => change.Added).Single().IndexFilePath.Value);
        Assert.Throws<ArgumentException>(() => storage.AddSnapshot(snapshot, new RecentSnapshotInfoReader(), false));
      }

      using (var second = Lifetime.Define())
      {
        var storage = Compose(second.Lifetime);
        var listed = Assert.IsAssignableFrom<JetBrains.Profiler.ProfilingSessions.RecentSnapshots.RecentSnapshot>(storage.LoadStoredSnapshots().Single());
        Assert.StartsWith("app ", listed.Name.Value);
        Assert.Equal(snapshot, listed.IndexFilePath.Value);
        Assert.False(listed.IsTemporary.Value);
        Assert.Equal(4, listed.Size.Value);
        Assert.True(storage.TryRemoveSnapshot(listed));
        Assert.False(storage.ContainsSnapshot(snapshot));
      }
    }
    finally
    {
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
      Directory.Delete(root, true);
    }
  }

  private static IRecentSnapshotsStorage Compose(Lifetime lifetime)
  {
    var container = new ComponentContainer(lifetime, "Test shell");
    container.RegisterTypes(new[] { typeof(LiveSettingsRecentSnapshotsStorage), typeof(SettingsFactory), typeof(HostInfo), typeof(ShellLocks), typeof(ConfigurationDeserializer) });
    container.Compose();
    return container.GetComponent<IRecentSnapshotsStorage>();
  }
}
