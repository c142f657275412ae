// Stand-in for the coverage core's id of a statement: the coverage tree's node of its method and
// the statement's place among the method's statements.
using JetBrains.dotCover.Workspace.Contract.CoverageTree;

namespace JetBrains.dotCover.Workspace.Contract.DocumentsMarkup
{
  public readonly record struct StatementId(CoverageNodeId MethodNodeId, int Index);
}
