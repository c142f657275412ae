namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

/// <summary>
/// A different database (A) reference location - located on a different server (B). <br/>
/// Requires to use of SQLCMD variables, because it will be parameterized with a random SQLCMD variable name.
/// </summary>
// MelbeTra disable once ClassNeverInstantiated.Global
public class DifferentDatabaseDifferentServer : DatabaseReferenceLocation
{
    /// <summary>
    /// A standard database name.
    /// </summary>
    public string DatabaseName { get; }
    /// <summary>
    /// Completely constitutes database component. 
    /// Intended for variable replacement, e.g. "$(DatabaseValue)".
    /// </summary>
    public string DatabaseVariable { get; }
    /// <summary>
    /// A standard server name.
    /// </summary>
    public string ServerName { get; }
    /// <summary>
    ///  Completely constitutes server component. 
    /// Intended for variable replacement, e.g. "$(ServerValue)".
    /// </summary>
    public string ServerVariable { get; }

    /// <summary>
    /// Values are stored as given. No checks are made on them here.
    /// </summary>
    public DifferentDatabaseDifferentServer(
        string databaseName, 
        string databaseVariable, 
        string serverName, 
        string serverVariable, 
        bool suppressMissingDependenciesErrors) 
        : base(suppressMissingDependenciesErrors)
    {
        DatabaseName = databaseName;
        DatabaseVariable = databaseVariable;
        ServerName = serverName;
        ServerVariable = serverVariable;
    }
}
