/*
 * Keeps the include flags shown on tree nodes in step with the inclusion held by the comparison
 * result. A toggle first asks the result to include or exclude the node's difference. It then
 * re-derives the flag of that node, its expanded descendants and the existing nodes of its include
 * dependencies. The tree listener is notified only for nodes whose flag actually changed.
 * Non-excludable nodes take their flag from their closest excludable ancestor.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;

namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

public class NodesInclusionStateManager(
    SchemaCompareTree tree,
    SchemaCompareResult schemaComparisonResult,
    ISchemaCompareTreeListener treeListener)
{
    public void SetInitialNodeInclusion(SchemaCompareTreeNode node)
    {
        node.IsIncluded = CalculateNewNodeInclusion(node);
    }

    public InclusionOperationResult ToggleInclusion(SchemaCompareTreeNode node)
    {
        return node.IsIncluded
            ? ExcludeNode(node)
            : IncludeNode(node);
    }

    public InclusionOperationResult IncludeNode(SchemaCompareTreeNode node)
    {
        var difference = node.Difference;
        var affectedDifferences = new List<SchemaDifference>();
        var success = true;

        // A refused inclusion still syncs the node below, so its shown flag matches what the
        // result now holds; affectedDifferences then stays empty.
        if (schemaComparisonResult.Include(difference))
        {
            affectedDifferences.Add(difference);
        }
        else
        {
            success = false;
        }

        SyncNodesInclusion([node]);
        return new InclusionOperationResult(success, affectedDifferences, []);
    }

    public InclusionOperationResult ExcludeNode(SchemaCompareTreeNode node)
    {
        var difference = node.Difference;
        var affectedDifferences = new List<SchemaDifference>();
        var blockingDependencies = new List<SchemaDifference>();

        var success = true;
        if (schemaComparisonResult.Exclude(difference))
        {
            affectedDifferences.Add(difference);
        }
        else
        {
            success = false;
            // Only a refused exclusion asks for the dependent differences, which are reported as
            // blocking dependencies.
            blockingDependencies = schemaComparisonResult.GetExcludeDependencies(difference).ToList();
        }

        SyncNodesInclusion([node]);
        return new InclusionOperationResult(success, affectedDifferences, blockingDependencies);
    }

    private void SyncNodesInclusion(IEnumerable<SchemaCompareTreeNode> nodes)
    {
        var visited = new HashSet<SchemaCompareTreeNode>();

        foreach (var node in nodes)
        {
            SyncNodeInclusion(node, visited);

            // Dependencies with no node yet, for example children of a node never expanded, are
            // skipped; the shared visited set re-evaluates each node at most once per call.
            var includeUpdatedDependencies = schemaComparisonResult.GetIncludeDependencies(node.Difference);
            foreach (var difference in includeUpdatedDependencies)
            {
                var dependentNode = tree.TryGetNode(difference);
                if (dependentNode is not null)
                {
                    SyncNodeInclusion(dependentNode, visited);
                }
            }
        }
    }

    private void SyncNodeInclusion(SchemaCompareTreeNode node, HashSet<SchemaCompareTreeNode> visited)
    {
        if (!visited.Add(node))
        {
            return;
        }

        // The walk stops at a node whose flag did not change.
        if (!ChangeNodeInclusion(node))
        {
            return;
        }

        // Children of a collapsed node have no tree nodes yet, and tree.GetNode would throw for
        // them.
        if (!node.IsExpanded)
        {
            return;
        }

        foreach (var childNode in node.Difference.Children.Select(tree.GetNode))
        {
            SyncNodeInclusion(childNode, visited);
        }
    }

    private bool ChangeNodeInclusion(SchemaCompareTreeNode node)
    {
        var newInclusion = CalculateNewNodeInclusion(node);
        if (node.IsIncluded == newInclusion)
        {
            return false;
        }

        node.IsIncluded = newInclusion;
        treeListener.NodeInclusionChanged(node, newInclusion);
        return true;
    }

    /// <summary>
    /// Example: a child of an excludable root whose difference is excluded shows as excluded, and a
    /// node with no excludable ancestor shows as excluded through the false fallback.
    /// </summary>
    private static bool CalculateNewNodeInclusion(SchemaCompareTreeNode node)
    {
        return node.IsExcludable 
            ? node.Difference.Included
            : node.ClosestExcludableAncestor?.Difference.Included ?? false;
    }
}
