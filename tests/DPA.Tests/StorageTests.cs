/*
 * Checks that the id generator keeps ids unique when its storage is closed and reopened on the
 * same folder. OpenGenerator registers a storage location, a singleton storage, the storage scope
 * and a singleton id generator on one builder, then builds the generator from a child scope over
 * that builder. A run opens it twice in a row on one temp folder.
 */
using System.IO;
using DPA.Core.Assembler;
using DPA.Core.Model.Id;
using DPA.Core.Storage;
using DPA.Core.Storage.Impl;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Xunit;

namespace DPA.Tests
{
  public class StorageTests
  {
    /// <summary>
    /// Points the storage at the folder being tested.
    /// </summary>
    private class Location : IStorageLocation
    {
      public Location(FileSystemPath directory) => Directory = directory;
      public FileSystemPath Directory { get; }
    }

    // The storage and its id generator registered in a scope the way the backend's scopes register them.
    private static IIdGenerator OpenGenerator(Lifetime lifetime, string folder)
    {
      var scope = new StandardScope(lifetime);
      scope.Builder.Treat<IStorageLocation>().AsInstance(new Location(FileSystemPath.Parse(folder)));
      scope.Builder.Treat<IStorage>().AsCreated<Storage>().AsSingleton(lifetime);
      // The storage scope resolves to the same singleton storage, built on demand.
      scope.Builder.Treat<IStorageScope>().AsCreatedWith(() => scope.Builder.Build<IStorage>());
      scope.Builder.Treat<IIdGenerator>().AsCreated<IdGenerator>().AsSingleton(lifetime);
      return new StandardScope(lifetime, scope.Builder).Builder.Build<IIdGenerator>();
    }

    [Fact]
    public void IdsStayUniqueAcrossRestartsOfTheStorage()
    {
      var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      try
      {
        var first = new LifetimeDefinition();
        var generator = OpenGenerator(first.Lifetime, folder);
        // On a new folder the first issue id is 2001, and each later one is one higher.
        Assert.Equal(new IssueId(2001), generator.NextIssueId());
        Assert.Equal(new IssueId(2002), generator.NextIssueId());
        // Each kind counts on its own.
        Assert.Equal(new StringId(2001), generator.NextStringId());
        first.Terminate();

        // A clean stop stored 2002: the next run starts two write periods further on.
        var second = new LifetimeDefinition();
        // A second generator on the same folder, opened after the first lifetime ended. Its first
        // id, 4001, lies above 2002, so no id from the first run comes back.
        Assert.Equal(new IssueId(4001), OpenGenerator(second.Lifetime, folder).NextIssueId());
        second.Terminate();
      }
      finally
      {
        // Runs even when an assertion fails, so no folder is left behind.
        if (Directory.Exists(folder))
          Directory.Delete(folder, true);
      }
    }
  }
}
