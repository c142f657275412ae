/*
 * Processes a changed source element using its comparison change definition, the shared update
 * context and the processing state; returns a bool.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;

internal interface IUpdatesProcessor
{
  bool Process(ProjectUpdateContext context, ProcessingState processingState, IModelElement source, ModelComparisonChangeDefinition changeDefinition);
}
