namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// A reference to a CLR assembly or the project that builds one, for SQL CLR objects. The
/// assembly itself is not part of the schema model.
/// </summary>
internal abstract class SqlProjectToClrReference : ISqlProjectReference
{
  protected SqlProjectToClrReference(string path, SqlProject from, string? sqlAssemblyName, string? sqlPermissionSet)
  {
    Path = path;
    From = from;
    SqlAssemblyName = sqlAssemblyName;
    SqlPermissionSet = sqlPermissionSet;
  }

  public string Path { get; }
  public SqlProject From { get; }
  public string? SqlAssemblyName { get; }
  public string? SqlPermissionSet { get; }
}
