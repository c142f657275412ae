namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

/// <summary>
/// A different database (A) reference location - located on the same server (A). <br/>
/// Requires to use of SQLCMD variables, because it will be parameterized with a random SQLCMD variable name.
/// </summary>
public class DifferentDatabaseSameServer : DatabaseReferenceLocation
{
    /// <summary>
    /// A standard database name.
    /// </summary>
    public string DatabaseName { get; }
    /// <summary>
    /// Completely constitutes database component of 3-part name. 
    /// Intended for variable replacement, e.g. "$(DatabaseValue)".
    /// </summary>
    public string DatabaseVariable { get; }

    /// <summary>
    /// Values are stored as given. The variable is intended to stand in for the database name in
    /// 3-part names.
    /// </summary>
    public DifferentDatabaseSameServer(
        string databaseName, 
        string databaseVariable, 
        bool suppressMissingDependenciesErrors) 
        : base(suppressMissingDependenciesErrors)
    {
        DatabaseName = databaseName;
        DatabaseVariable = databaseVariable;
    }
}
