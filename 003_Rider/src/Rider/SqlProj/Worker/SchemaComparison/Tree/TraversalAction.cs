/*
 * Tells a tree walk either to continue into a node's children or to skip them.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Tree;

public enum TraversalAction
{
  Continue,
  SkipChildren,
}
