/*
 * Gives readable object-type names: a singular name for a model element and a plural name for a
 * type under a schema provider. Either may be null.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes.Description;

internal interface IObjectDescriptionProvider
{
  [CanBeNull]
  string GetSingular(IModelElement? element);
  
  [CanBeNull]
  string GetPlural(Type? type, DatabaseSchemaProvider? dsp);
}
