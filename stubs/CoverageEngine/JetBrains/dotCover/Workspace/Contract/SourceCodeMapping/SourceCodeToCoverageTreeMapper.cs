// Stand-in for the coverage core's mapping of source code to the coverage tree: the node of a
// region is the method node of the first of the snapshots' statements in the region's file whose
// lines meet the region's (the statements as SnapshotStatements reads them).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.Workspace.Contract.SourceCodeMapping
{
  public sealed class SourceCodeToCoverageTreeMapper : ISourceCodeToCoverageTreeMapper
  {
    private readonly IReadOnlyList<FileSystemPath> mySnapshots;

    public SourceCodeToCoverageTreeMapper(IReadOnlyList<FileSystemPath> snapshots) => mySnapshots = snapshots;

    public Task<CoverageNodeId> TryFindCoverageNode(SourceCodeInfo sourceCodeInfo) => Task.Run(() =>
      SnapshotStatements.GetStatements(mySnapshots, sourceCodeInfo.FilePath)
        .FirstOrDefault(s => s.StartLine <= sourceCodeInfo.EndLine && s.EndLine >= sourceCodeInfo.StartLine)?.Id.MethodNodeId);
  }
}
