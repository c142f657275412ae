namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

/// <summary>
/// Interface for listening to changes in the schema compare tree.
/// Main thread.
/// </summary>
public interface ISchemaCompareTreeListener
{
  /// <summary>
  /// Occurs when a new node is created in the tree.
  /// </summary>
  /// <param name="node">The created node.</param>
  void NodeCreated(SchemaCompareTreeNode node);

  /// <summary>
  /// Occurs when a node is expanded.
  /// </summary>
  /// <param name="node">The expanded node.</param>
  void NodeExpanded(SchemaCompareTreeNode node);

  /// <summary>
  /// Occurs when the inclusion state of a node changes.
  /// </summary>
  /// <param name="node">The node with the updated inclusion state.</param>
  /// <param name="isIncluded">A boolean value indicating if the node is included.</param>
  void NodeInclusionChanged(SchemaCompareTreeNode node, bool isIncluded);

  /// <summary>
  /// Occurs when the tree is cleared.
  /// </summary>
  void TreeCleared();
}
