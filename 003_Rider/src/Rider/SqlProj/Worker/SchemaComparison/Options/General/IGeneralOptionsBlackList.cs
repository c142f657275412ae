/*
 * Supplies the property names to exclude from general schema-compare options.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Options.General;

internal interface IGeneralOptionsBlackList
{
  IReadOnlyCollection<string> GetBlackListedProperties();
}
