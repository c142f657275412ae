// Stand-in for the coverage core's structure of a coverage tree: its nodes are counted as the
// methods with statements in the snapshots' modules (the statements as SnapshotStatements reads
// them).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.Workspace.Contract.CoverageTree
{
  public sealed class CoverageTreeStructureProvider : ICoverageTreeStructureProvider
  {
    private readonly IReadOnlyList<FileSystemPath> mySnapshots;

    public CoverageTreeStructureProvider(IReadOnlyList<FileSystemPath> snapshots) => mySnapshots = snapshots;

    public Task<int> GetEstimatedNodesCount() => Task.Run(() =>
      SnapshotStatements.GetStatements(mySnapshots, null).Select(s => s.Id.MethodNodeId).Distinct().Count());
  }
}
