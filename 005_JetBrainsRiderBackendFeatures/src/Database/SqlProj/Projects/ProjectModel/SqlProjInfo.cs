/*
 * Immutable holder that pairs a project's mark with its SQLCMD variables and its database
 * references, each held in a string-keyed read-only dictionary.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;

internal class SqlProjInfo
{
  public SqlProjInfo([NotNull] IProjectMark projectMark, [NotNull] IReadOnlyDictionary<string, RdSqlCmdVariable> sqlCmdVariables, [NotNull] IReadOnlyDictionary<string, RdDatabaseProjectReference> references)
  {
    ProjectMark = projectMark;
    SqlCmdVariables = sqlCmdVariables;
    References = references;
  }

  public IProjectMark ProjectMark { get; }

  public IReadOnlyDictionary<string, RdSqlCmdVariable> SqlCmdVariables { get; }

  /// <summary>
  /// SqlProjectReferencesFactory.GetReferences builds a dictionary of this shape, keyed by each
  /// reference's full path.
  /// </summary>
  public IReadOnlyDictionary<string, RdDatabaseProjectReference> References { get; }
}
