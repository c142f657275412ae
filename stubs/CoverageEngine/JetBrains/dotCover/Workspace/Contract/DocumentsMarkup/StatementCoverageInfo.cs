// Stand-in for the coverage core's coverage of a statement: whether the snapshots' tests ran it.
namespace JetBrains.dotCover.Workspace.Contract.DocumentsMarkup
{
  public sealed record StatementCoverageInfo(StatementId StatementId, bool IsCovered);
}
