/*
 * Converts schema compare tree nodes into the protocol model objects sent to the frontend. An
 * object difference becomes an element, and a property difference becomes a property. Elements
 * carry the difference name, the object type and both sides' object names, while property names
 * are placed by the update action.
 */
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;

namespace Rider.Sqlproj.Worker.SchemaCompare.Rd;

internal static class RdNodeFactory
{
    /// <summary>
    /// Any difference type other than Object or Property throws ArgumentOutOfRangeException.
    /// </summary>
    public static RdSchemaCompareNode CreateNode(SchemaCompareTreeNode treeNode) => treeNode.DifferenceType switch
    {
        SchemaDifferenceType.Object => CreateElement(treeNode),
        SchemaDifferenceType.Property => CreateProperty(treeNode),
        _ => throw new ArgumentOutOfRangeException()
    };
    
    private static RdSchemaCompareElement CreateElement(SchemaCompareTreeNode treeNode)
    {
        var schemaDifference = treeNode.Difference;
        var id = treeNode.Id;
        var kindText = schemaDifference.Name;
        // The type comes from the source object, or from the target when the object exists only
        // there; it is null when neither side has an object.
        var type = schemaDifference.SourceObject?.ObjectType.Name ?? schemaDifference.TargetObject?.ObjectType.Name;
        var names = GetNodeNamesForElement(schemaDifference);

        return new RdSchemaCompareElement(
            kindText,
            type,
            names,
            id,
            treeNode.UpdateAction.ToRd(),
            treeNode.IsExcludable,
            treeNode.IsIncluded,
            treeNode.HasChildren);
    }
    
    private static RdSchemaCompareProperty CreateProperty(SchemaCompareTreeNode treeNode)
    {
        var schemaDifference = treeNode.Difference;
        var id = treeNode.Id;
        var names = GetNodeNamesForProperty(schemaDifference);

        // Property nodes are always sent as not excludable.
        return new RdSchemaCompareProperty(
            names,
            id,
            treeNode.UpdateAction.ToRd(),
            false,
            treeNode.IsIncluded,
            treeNode.HasChildren);
    }
    
    private static RdSchemaCompareNodeNames GetNodeNamesForElement(SchemaDifference diffEntry)
    {
        var sourceName = diffEntry.SourceObject?.Name.ToString();
        var targetName = diffEntry.TargetObject?.Name.ToString();
        return new RdSchemaCompareNodeNames(sourceName, targetName);
    }
    
    private static RdSchemaCompareNodeNames GetNodeNamesForProperty(SchemaDifference diffEntry)
    {
        // The name goes to the source side unless the property is deleted, and to the target side
        // unless it is added; a Change action, for example, fills both.
        var sourceName = diffEntry.UpdateAction is not SchemaUpdateAction.Delete
            ? diffEntry.Name
            : null;

        var targetName = diffEntry.UpdateAction is not SchemaUpdateAction.Add
            ? diffEntry.Name
            : null;

        return new RdSchemaCompareNodeNames(sourceName, targetName);
    }
}
