/*
 * Reasons a parent element causes its child to be rejected.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;

internal enum ElementRejectedByParentReason
{
  ParentNotScriptable, 
  ParentBuiltIn, 
  ParentExternal, 
  NotSuitable 
}
