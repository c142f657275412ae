using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Snapshot;
using JetBrains.Lifetimes;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Profiler.ProfilingSessions.ShellComponents.RecentSnapshots.Storage;
using JetBrains.ProjectModel;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

[Collection("Data folder")]
public class RecentSnapshotsTests : IDisposable
{
  // The store's live settings file lies in the host's data folder, here one of the test's own.
  private readonly string myRoot = Path.Combine(Path.GetTempPath(), "recent-" + Path.GetRandomFileName());
  private readonly string myDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

  public RecentSnapshotsTests()
  {
    Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(myRoot, "data")).FullName);
  }

  public void Dispose()
  {
    Environment.SetEnvironmentVariable("XDG_DATA_HOME", myDataHome);
    Directory.Delete(myRoot, true);
  }

  // The shell creates the recent snapshots' storage over its live settings file: a snapshot added
  // to it is told to the storage's listeners, a storage that opens the file again lists it with its
  // name, state and size, and removing it takes it off the list.
  [Fact]
  public void AddedSnapshotIsListedAgainFromTheLiveFile()
  {
    var snapshot = Snapshot("app.dtp");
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
      var listed = Assert.IsAssignableFrom<RecentSnapshot>(storage.LoadStoredSnapshots().Single());
      Assert.StartsWith("app ", listed.Name.Value);
      Assert.Equal(snapshot, listed.IndexFilePath.Value);
      Assert.False(listed.IsTemporary.Value);
      Assert.Equal(4, listed.Size.Value);
      Assert.True(storage.TryRemoveSnapshot(listed));
      Assert.False(storage.ContainsSnapshot(snapshot));
    }
  }

  // A temporary snapshot saved under another path keeps its entry, now saved and named after that
  // path; its temporary path stays as a new hidden entry that is to be removed. A snapshot that is
  // saved already cannot be saved again.
  [Fact]
  public void SavingATemporarySnapshotMovesItsEntryToTheSavedPath()
  {
    var temporary = Snapshot("run.tmp");
    var saved = Snapshot("saved.dtp");
    using var definition = Lifetime.Define();
    var storage = (LiveSettingsRecentSnapshotsStorage)Compose(definition.Lifetime);
    storage.AddSnapshot(temporary, new RecentSnapshotInfoReader(), true);
    var snapshot = storage.LoadStoredSnapshots().Single();
    Assert.True(snapshot.IsTemporary.Value);

    Assert.True(storage.TrySetSnapshotAsSaved(snapshot, saved));

    var listed = storage.LoadStoredSnapshots().ToList();
    var entry = listed.Single(s => s.Id == snapshot.Id);
    Assert.Equal(saved, entry.IndexFilePath.Value);
    Assert.Equal("saved", entry.Name.Value);
    Assert.False(entry.IsTemporary.Value);
    var left = listed.Single(s => s.Id != snapshot.Id);
    Assert.Equal(temporary, left.IndexFilePath.Value);
    Assert.True(left.ShouldBeRemoved.Value);
    Assert.False(left.ShowInList.Value);
    Assert.False(storage.TrySetSnapshotAsSaved(entry, Snapshot("again.dtp")));
  }

  // An entry of the live file that can no longer be read (its last access date is not a date) is
  // deleted when the stored snapshots are loaded, and the load goes on without it.
  [Fact]
  public void AnUnreadableEntryIsDroppedWhenTheSnapshotsLoad()
  {
    using (var first = Lifetime.Define())
      Compose(first.Lifetime).AddSnapshot(Snapshot("app.dtp"), new RecentSnapshotInfoReader(), false);
    var file = Directory.GetFiles(Path.Combine(myRoot, "data"), "*", SearchOption.AllDirectories)
      .Single(path => File.ReadAllText(path).Contains(nameof(RecentSnapshotSettingsKey)));
    var document = XDocument.Load(file);
    document.Descendants("Entry").Single(entry => (string)entry.Attribute("Name") == nameof(RecentSnapshotSettingsKey.LastAccessDateUtc)).SetAttributeValue("Value", "yesterday");
    document.Save(file);

    using var second = Lifetime.Define();
    Assert.Empty(Compose(second.Lifetime).LoadStoredSnapshots());
  }

  // Before a recent snapshot's files are deleted, the profiler's plug-in, created in a solution that
  // the backend's host opens, closes the snapshot where the IDE's viewer has it open; that viewer's
  // pluggable container is not loaded in the backend, so there is none to close, and the store
  // then removes the snapshot.
  [Fact]
  public void TheSolutionPreparesASnapshotsRemoval()
  {
    using var definition = Lifetime.Define();
    var (container, _) = BackendPluginsTests.ComposeShell(definition.Lifetime, 1);
    var storage = container.GetComponent<IRecentSnapshotsStorage>();
    storage.AddSnapshot(Snapshot("app.dtp"), new RecentSnapshotInfoReader(), false);
    var snapshot = storage.LoadStoredSnapshots().Single();
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(
      VirtualFileSystemPath.Parse(Directory.CreateDirectory(Path.Combine(myRoot, "solution")).FullName, InteractionContext.Local));

    Assert.IsType<RiderArtifactRemove>(Assert.Single(solution.GetComponents<IIdePrepareSnapshotRemove>())).BeforeDeleteSnapshot(snapshot);

    Assert.True(storage.TryRemoveSnapshot(snapshot));
    Assert.False(storage.ContainsSnapshot(snapshot.IndexFilePath.Value));
  }

  private FileSystemPath Snapshot(string name)
  {
    var path = FileSystemPath.Parse(Path.Combine(myRoot, name));
    File.WriteAllText(path.FullPath, "data");
    return path;
  }

  // The backend's shell, where the recent snapshots' zone is on.
  private static IRecentSnapshotsStorage Compose(Lifetime lifetime) =>
    BackendPluginsTests.ComposeShell(lifetime, 1).container.GetComponent<IRecentSnapshotsStorage>();
}

// The tests point the process's data folder at their own, so they run alone.
[CollectionDefinition("Data folder", DisableParallelization = true)]
public class DataFolderCollection
{
}
