/*
 * Holds one difference in the tree with its parent link and the display flags that the tree and
 * the inclusion manager update.
 */
using System.Linq;
using Microsoft.SqlServer.Dac.Compare;

namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

public class SchemaCompareTreeNode
{
    /// <summary>
    /// Ids come from one static counter, so the first node created gets 1 and ids stay distinct
    /// across trees.
    /// </summary>
    public int Id { get; } = ++_nextId;
    private static int _nextId;

    public SchemaCompareTreeNode(
        SchemaDifference difference,
        SchemaCompareTreeNode parent)
    {
        Difference = difference;
        Parent = parent;
        // Null for a root; otherwise the parent if it is excludable, else the parent's own closest
        // excludable ancestor.
        ClosestExcludableAncestor = parent is null || parent.IsExcludable ? parent : parent.ClosestExcludableAncestor;
        IsIncluded = Difference.Included;
    }

    public SchemaDifferenceType DifferenceType => Difference.DifferenceType;
    
    public SchemaUpdateAction UpdateAction => Difference.UpdateAction;
    
    public bool IsExcludable => Parent is null && Difference.IsExcludable;
        
    public bool HasChildren => Difference.Children?.Any() ?? false;

    public bool IsExpanded { get; set; }
    
    public bool IsIncluded { get; set; }

    public SchemaDifference Difference { get; }

    public SchemaCompareTreeNode Parent { get; }

    public SchemaCompareTreeNode ClosestExcludableAncestor { get;  }
}
