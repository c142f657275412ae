/*
 * Returns the property update processor for a property name, or null when there is none.
 */
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Provider;

internal interface IModelPropertyProcessorProvider
{
  IModelPropertyUpdateProcessor? GetFor(string propertyName);
}
