/*
 * Adds a model element to the project. ProcessSelf handles the element itself and ProcessChild
 * handles one of its children, both working with the shared context and state and returning a
 * bool.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;

internal interface IAddProcessor
{
  bool ProcessSelf(ProjectUpdateContext context, ProcessingState processingState, IModelElement me);
  bool ProcessChild(ProjectUpdateContext context, ProcessingState processingState, IModelElement me, IModelElement child);
}
