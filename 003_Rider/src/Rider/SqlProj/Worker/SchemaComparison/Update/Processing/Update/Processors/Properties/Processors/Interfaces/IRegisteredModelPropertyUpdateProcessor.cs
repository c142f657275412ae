/*
 * Property update processor bound to a single property name.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

internal interface IRegisteredModelPropertyUpdateProcessor : IModelPropertyUpdateProcessor
{
  string PropertyName { get; }
}
