/*
 * Handles the DefaultCollation model option. It writes the option as a project property. If the
 * collation name converts to a model collation, it also writes the derived ModelCollation
 * property. Both changes are logged against the model element.
 */
using System.Reflection;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql;
using Microsoft.Data.Tools.Schema.Sql.Build;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors
{
  [UsedImplicitly]
  internal class DefaultCollationPropertyUpdateProcessor : IRegisteredModelPropertyUpdateProcessor
  {
    public string PropertyName => "DefaultCollation";

    public void Process(
      IModelElement modelElement,
      PropertyInfo property,
      ProjectUpdateContext context,
      ProcessingState processingState,
      SqlModelOptionsAttribute sqlModelOptionsAttribute,
      SqlModelOptions options)
    {
      // Reads the option through its getter by reflection; the cast to string requires the
      // property to be string-typed.
      var collation = (string)property.GetGetMethod().Invoke(options, null);

      var change = processingState.SetProjectProperty(PropertyName, collation);
      context.LogProjectChange(modelElement, change);

      // The as-cast yields null when the target's user interaction services are of another type,
      // and that value is passed on unchanged.
      var sqlUserInteractionServices = ((DataSchemaModel)context.Target).DatabaseSchemaProvider.UserInteractionServices as SqlUserInteractionServices;
      var success = SqlPropertiesHelper.ConvertCollation(collation, sqlUserInteractionServices, out var modelCollation);
      // When conversion fails, DefaultCollation has already been set but ModelCollation is left
      // untouched.
      if (!success)
      {
        return;
      }

      // ModelCollation is stored as a string built from the collation's locale id and its case
      // sensitivity.
      var modelCollationPropertyValue = PropertyValidatorModelCollation.ConvertToPropertyString(modelCollation.Lcid, modelCollation.CaseSensitive);
      var modelCollationChange = processingState.SetProjectProperty("ModelCollation", modelCollationPropertyValue);
      context.LogProjectChange(modelElement, modelCollationChange);
    }
  }
}
