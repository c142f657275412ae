/*
 * Maps an option property name to a display name and a usage text.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Options.General;

internal interface IGeneralPropertyInfoProvider
{
  string GetPropertyFriendlyName(string propertyName);
  string GetPropertyUsage(string propertyName);
}
