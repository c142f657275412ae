/*
 * Maps the property part of a project change set to MSBuild commands.
 */
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Appliers
{
  [SolutionComponent]
  internal class PropertiesChangesApplier : ISqlProjectChangesApplier
  {
    public ICollection<SqlProjectUpdateCommand> CreateCommands(
      RdSqlProjectChanges rdProjectChanges,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      // This is always a single command, built even when no property changed, and it receives the
      // whole change set rather than just the property values.
      return new List<SqlProjectUpdateCommand>
      {
        new SetProjectPropertiesCommand(rdProjectChanges, projectMark, session)
      };
    }
  }
}
