/*
 * Marks a reference within the same database, which adds no variables or names.
 */
namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

public class SameDatabaseSameServer : DatabaseReferenceLocation
{
    public SameDatabaseSameServer(bool suppressMissingDependenciesErrors) : base(suppressMissingDependenciesErrors)
    {
    }
}
