namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>How a build that the worker asked for ended.</summary>
  public enum RdBuildStatus
  {
    Succeeded = 0,
    Cancelled = 1,
    Failed = 2
  }

  /// <summary>The severity of a problem in a project's file, as the SQL tools report it.</summary>
  public enum RdSqlProjDocumentProblemSeverity
  {
    Error = 0,
    Warning = 1,
    Message = 2,
    Unknown = 3
  }
}
