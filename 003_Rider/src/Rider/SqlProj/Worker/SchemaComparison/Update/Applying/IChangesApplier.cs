/*
 * Applies the changes gathered in the processing state to the update context, recording the
 * outcomes in the apply results.
 */
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying;

internal interface IChangesApplier
{
  void ApplyChanges(ProjectUpdateContext context, ProcessingState processingState, ApplyResults applyResults);
}
