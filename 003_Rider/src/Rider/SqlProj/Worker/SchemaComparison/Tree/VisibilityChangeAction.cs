/*
 * Outcome of a visibility change on a tree node: added, removed or none.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Tree;

internal enum VisibilityChangeAction
{
  Added,
  Removed,
  None
}
