/*
 * Reasons an element is rejected during update processing, ranging from a missing owner to
 * already-processed elements and FileTable system constraints.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;

internal enum ElementRejectedReason
{
  NoOwner, 
  NotScriptable, 
  BuiltIn, 
  External, 
  Composing, 
  ParentDecorator, 
  Encrypted, 
  WillBeInlined, 
  NotSuitable, 
  CounterpartNotFound,
  Error,
  AlreadyProcessed,
  IsFileTableSystemConstraint
}
