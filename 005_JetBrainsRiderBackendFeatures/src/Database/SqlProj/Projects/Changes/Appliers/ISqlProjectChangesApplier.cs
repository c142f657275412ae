/*
 * Turns a batch of SQL project changes from the worker model into update commands for one project.
 * It is given the project's mark and an MSBuild project model session. All four inputs are
 * annotated non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Appliers;

internal interface ISqlProjectChangesApplier
{
  ICollection<SqlProjectUpdateCommand> CreateCommands(
    [NotNull] RdSqlProjectChanges rdProjectChanges,
    [NotNull] IProject project,
    [NotNull] IProjectMark projectMark,
    [NotNull] MsBuildProjectModelSession session
  );
}
