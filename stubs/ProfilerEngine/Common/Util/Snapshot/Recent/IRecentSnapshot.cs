// Stand-in for the profilers' common recent-snapshot API (IRecentSnapshot): a snapshot in the list
// of recent snapshots, by its id, with its name, index file and list state.
using JetBrains.DataFlow;
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public interface IRecentSnapshot
  {
    string Id { get; }
    IProperty<string> Name { get; }
    IProperty<FileSystemPath> IndexFilePath { get; }
    IProperty<bool> ShowInList { get; }
    IProperty<bool> ShouldBeRemoved { get; }
    IProperty<bool> IsTemporary { get; }
  }
}
