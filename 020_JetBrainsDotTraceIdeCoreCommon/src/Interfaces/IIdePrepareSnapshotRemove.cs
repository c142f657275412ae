using JetBrains.Annotations;
using JetBrains.Common.Util.Snapshot.Recent;

namespace JetBrains.DotTrace.Ide.Core.Common.Interfaces
{
  /// <summary>
  /// What the IDE does with a recent snapshot before its files are deleted.
  /// </summary>
  public interface IIdePrepareSnapshotRemove
  {
    void BeforeDeleteSnapshot([NotNull] IRecentSnapshot snapshot);
  }
}
