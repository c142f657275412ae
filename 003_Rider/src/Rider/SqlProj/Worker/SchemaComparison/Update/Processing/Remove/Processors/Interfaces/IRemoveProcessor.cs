/*
 * Processes the removal of a target element using the shared update context and processing state,
 * returning a bool result.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;

internal interface IRemoveProcessor
{
  bool Process(ProjectUpdateContext context, ProcessingState processingState, IModelElement targetElement);
}
