/*
 * Applies changed database and server option elements to the project. Process runs four filters in
 * order: no changes, built-in, composed by its owner, and owned by a parent decorator. It logs a
 * rejection reason at the first filter that matches. An element that passes goes to DoProcess,
 * which loads the target model's options object and copies the source into it. It then hands each
 * property marked with SqlModelOptionsAttribute to the property processor registered under that
 * attribute's property name.
 */
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;
using System.Collections.Generic;
using System.Linq;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  [UsedImplicitly]
  internal class SqlOptionsUpdatesProcessor : IRegisteredUpdatesProcessor, IUpdatesProcessor
  {
    public IEnumerable<OptionalType> HandlesTypes { get; } = new OptionalType[2]
    {
      KnownTypes.Schema.SqlDatabaseOptions,
      KnownTypes.Schema.SqlServerOptions
    };

    public bool Process(ProjectUpdateContext context, ProcessingState processingState, IModelElement source, ModelComparisonChangeDefinition changeDefinition)
    {
      if (!changeDefinition.HasChanges())
      {
        context.LogElementRejected(source, ElementRejectedReason.NotSuitable);
        return false;
      }

      if (source.IsBuiltIn())
      {
        context.LogElementRejected(source, ElementRejectedReason.BuiltIn);
        return false;
      }

      ModelElementOwnerInfo ownerInfo = source.GetOwnerInfo();
      // Both owner checks need owner information. An element whose GetOwnerInfo returns null
      // passes both and is processed.
      if (ownerInfo != null && ownerInfo.IsComposing)
      {
        context.LogElementRejected(source, ElementRejectedReason.Composing);
        return false;
      }

      if (ownerInfo != null && ownerInfo.IsParentDecorator())
      {
        context.LogElementRejected(source, ElementRejectedReason.ParentDecorator);
        return false;
      }

      return DoProcess(context, processingState, source);
    }

    private static bool DoProcess(ProjectUpdateContext context, ProcessingState processingState, IModelElement source)
    {
      Sql80DatabaseModelOptions optionsForDsp = ((DataSchemaModel) context.Target).DatabaseSchemaProvider.GetOptionsForDsp();
      // The source is cast with as, so an element that is not a SqlDatabaseOptions is passed on as
      // null.
      optionsForDsp.CopyFrom(source as SqlDatabaseOptions);
      foreach (System.Reflection.PropertyInfo property in optionsForDsp.GetType().GetProperties())
      {
        // Properties without the attribute are skipped. Where several attributes are present, only
        // the first SqlModelOptionsAttribute found is used.
        if (property.GetCustomAttributes(false).FirstOrDefault(x => x is SqlModelOptionsAttribute) is SqlModelOptionsAttribute sqlModelOptionsAttribute)
        {
          processingState.GetPropertyProcessor(sqlModelOptionsAttribute.PropertyName)
            .Process(source, property, context, processingState, sqlModelOptionsAttribute, optionsForDsp);
        }
      }

      // The result returned by each property processor is ignored. Once the filters in Process are
      // passed, the element always counts as processed.
      return true;
    }
  }
}
