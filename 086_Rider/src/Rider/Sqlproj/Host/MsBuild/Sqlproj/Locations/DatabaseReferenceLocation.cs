namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

/// <summary>
/// Represents a location of database project reference relative to the referencing project.
/// </summary>
public abstract class DatabaseReferenceLocation
{
    /// <summary>
    /// Shared by every location kind. It controls only whether missing-dependency errors are
    /// suppressed for the reference.
    /// </summary>
    protected DatabaseReferenceLocation(bool suppressMissingDependenciesErrors)
    {
        SuppressMissingDependenciesErrors = suppressMissingDependenciesErrors;
    }

    /// <summary>
    /// If set to true, <c> &lt;SuppressMissingDependenciesErrors&gt;True&lt;/SuppressMissingDependenciesErrors&gt;</c> will be added.
    /// Only affects referenced project.
    /// </summary>
    public bool SuppressMissingDependenciesErrors { get; }
}
