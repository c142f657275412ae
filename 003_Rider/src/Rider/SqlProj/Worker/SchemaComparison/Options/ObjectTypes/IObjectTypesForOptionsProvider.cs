/*
 * Lists the model types to show among the object-type options.
 */
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes;

internal interface IObjectTypesForOptionsProvider
{
  IEnumerable<OptionalType> GetTypesToDisplay();
}
