namespace JetBrains.Rider.Model
{
  /// <summary>Where the IDE looks for the databases that a project may reference.</summary>
  public enum RdDatabaseReferenceSource
  {
    Projects,
    Artifacts,
    Packages,
    SystemDatabases
  }

  /// <summary>The system databases that a project may reference.</summary>
  public enum RdSystemDatabase
  {
    Master,
    Msdb
  }

  /// <summary>How a project references a system database: its package or its .dacpac file.</summary>
  public enum RdSystemDatabaseReferenceType
  {
    Package,
    Artifact
  }
}
