/*
 * Handles one changed property of a model element, given as a reflection PropertyInfo. It also
 * receives the property's SqlModelOptions attribute, the current model options, the update context
 * and the processing state.
 */
using System.Reflection;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

internal interface IModelPropertyUpdateProcessor
{
  void Process(IModelElement modelElement, PropertyInfo property, ProjectUpdateContext context, ProcessingState processingState, SqlModelOptionsAttribute sqlModelOptionsAttribute, SqlModelOptions options);
}
