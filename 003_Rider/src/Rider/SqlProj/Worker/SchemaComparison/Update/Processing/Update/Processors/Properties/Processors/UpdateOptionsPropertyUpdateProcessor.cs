/*
 * Registered under the UpdateOptions name, so that option is routed to this processor instead of
 * the general one. Its Process does nothing, so no project property is ever written for
 * UpdateOptions.
 */
using System.Reflection;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors
{
  [UsedImplicitly]
  internal class UpdateOptionsPropertyUpdateProcessor : IRegisteredModelPropertyUpdateProcessor
  {
    public string PropertyName => "UpdateOptions";

    public void Process(IModelElement modelElement, PropertyInfo property, ProjectUpdateContext context, ProcessingState processingState, SqlModelOptionsAttribute sqlModelOptionsAttribute, SqlModelOptions options)
    {
    }
  }
}
