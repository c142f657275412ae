/*
 * Reports the outcome of including or excluding a tree node: whether it succeeded, the differences
 * whose inclusion changed, and, for a refused exclusion, the differences blocking it.
 */
using System.Collections.Generic;
using Microsoft.SqlServer.Dac.Compare;

namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

public readonly struct InclusionOperationResult(
    bool success,
    IReadOnlyCollection<SchemaDifference> affectedDifferences,
    IReadOnlyCollection<SchemaDifference> blockingDependencies)
{
    public bool Success => success;
    public IReadOnlyCollection<SchemaDifference> AffectedDifferences => affectedDifferences;
    public IReadOnlyCollection<SchemaDifference> BlockingDependencies => blockingDependencies;
}
