/*
 * Presents the differences of one comparison result as a lazily built tree of nodes. Top-level
 * differences get nodes on construction, and children get them only when their parent is expanded.
 * Each new node gets its inclusion flag from the inclusion manager, is then indexed by difference
 * and by id, and is reported to the listener. Both indexes are dropped, and the listener told,
 * when the lifetime ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using JetBrains.Lifetimes;

namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

public class SchemaCompareTree
{
    private readonly SchemaCompareResult _schemaComparisonResult;
    private readonly ISchemaCompareTreeListener _treeListener;
    private readonly NodesInclusionStateManager _inclusionStateManager;
    
    /// <summary>
    /// Keyed by value equality rather than reference, so differences that compare equal under the
    /// comparer map to one node.
    /// </summary>
    private readonly Dictionary<SchemaDifference, SchemaCompareTreeNode> _differenceToNode = new(new SchemaDifferenceComparer());
    private readonly Dictionary<int, SchemaCompareTreeNode> _nodeIdToNode = new();

    public SchemaCompareTree(Lifetime lifetime, SchemaCompareResult schemaComparisonResult, ISchemaCompareTreeListener treeListener)
    {
        _schemaComparisonResult = schemaComparisonResult;
        _treeListener = treeListener;
        _inclusionStateManager = new NodesInclusionStateManager(this, schemaComparisonResult, treeListener);
        lifetime.OnTermination(Clear);

        foreach (var difference in schemaComparisonResult.Differences)
        {
            CreateNode(difference, null);
        }
    }

    private void CreateNode(SchemaDifference difference, SchemaCompareTreeNode parent)
    {
        var node = new SchemaCompareTreeNode(difference, parent);
        _inclusionStateManager.SetInitialNodeInclusion(node);
        
        // Dictionary.Add throws on a duplicate key, so each difference and id may be registered
        // once; expanding the same node a second time would throw here.
        _differenceToNode.Add(node.Difference, node);
        _nodeIdToNode.Add(node.Id, node);
        _treeListener.NodeCreated(node);
    }

    public void Expand(int nodeId)
    {
        var node = GetNode(nodeId);
        foreach (var child in node.Difference.Children)
        {
            CreateNode(child, node);
        }
        
        // Set after the children exist, because inclusion sync descends only into expanded nodes
        // and looks their children up by difference.
        node.IsExpanded = true;
        _treeListener.NodeExpanded(node);
    }
    
    public InclusionOperationResult ToggleInclusion(int nodeId)
    {
        var node = GetNode(nodeId);
        return _inclusionStateManager.ToggleInclusion(node);
    }

    public (string SourceScript, string TargetScript) GetDiffScripts(int nodeId)
    {
        var node = GetNode(nodeId);
        var sourceScript = _schemaComparisonResult.GetDiffEntrySourceScript(node.Difference);
        var targetScript = _schemaComparisonResult.GetDiffEntryTargetScript(node.Difference);
        
        return (sourceScript, targetScript);
    }

    /// <summary>
    /// Returns null for a difference with no node yet, where GetNode throws instead.
    /// </summary>
    public SchemaCompareTreeNode TryGetNode(SchemaDifference difference)
    {
        return _differenceToNode.GetValueOrDefault(difference);
    }

    public SchemaCompareTreeNode GetNode(SchemaDifference difference)
    {
        return _differenceToNode.GetValueOrDefault(difference) 
               ?? throw new InvalidOperationException("Attempt to get a node that was not expanded");
    }

    private SchemaCompareTreeNode GetNode(int id)
    {
        return _nodeIdToNode.GetValueOrDefault(id)
               ?? throw new InvalidOperationException("Attempt to get a node that was not expanded");
    }

    private void Clear()
    {
        _differenceToNode.Clear();
        _nodeIdToNode.Clear();
        _treeListener.TreeCleared();
    }
}
