/*
 * Builds MSBuild and disk commands for the assembly references in a project change set. It first
 * reads the project's current Reference and ProjectReference items into a map keyed by SQL
 * assembly name. It then emits add-or-update commands for each incoming reference, followed by
 * delete commands for each removed one. Each added or updated reference yields two commands: an
 * MSBuild edit, chosen by whether its name is already in the map, and then a binary write, chosen
 * by whether the assembly file already exists.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Appliers
{
  [SolutionComponent]
  internal class ReferencesChangesApplier : ISqlProjectChangesApplier
  {
    public ICollection<SqlProjectUpdateCommand> CreateCommands(
      RdSqlProjectChanges rdProjectChanges,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      var commands = new List<SqlProjectUpdateCommand>();
      // The map is built once, before any command runs, so every lookup below sees the project as
      // it is now, not as earlier commands in this batch will leave it.
      var sqlReferences = CreateReferences(projectMark, session);
      var referencesChanges = rdProjectChanges.ReferencesChanges;

      foreach (var newOrUpdatedReference in referencesChanges.ReferencesToCreateOrUpdate)
      {
        commands.AddRange(AddOrUpdateAssemblyReference(newOrUpdatedReference, sqlReferences, project, session));
      }

      foreach (var referenceToRemove in referencesChanges.ReferencesToRemove)
      {
        // A name that is not in the map gives null here, and that null is passed to the delete
        // command as is.
        var existingReference = sqlReferences.GetReadOnlyValueSafe(referenceToRemove.SqlAssemblyName, null);
        commands.AddRange(RemoveAssemblyReference(existingReference, project, session));
      }

      return commands;
    }

    private static IEnumerable<SqlProjectUpdateCommand> AddOrUpdateAssemblyReference(
      [NotNull] RdSqlProjectAddOrUpdateAssemblyReference? newOrUpdatedReference,
      [NotNull] IReadOnlyDictionary<string, RdProjectItem?> sqlReferences,
      [NotNull] IProject project,
      MsBuildProjectModelSession session)
    {
      var existingReference = sqlReferences.GetReadOnlyValueSafe(newOrUpdatedReference.SqlAssemblyName, null);
      var pathToAssembly = VirtualFileSystemPath.ParseRelativelyTo(newOrUpdatedReference.Path, project.Location);
      
      if (existingReference is not null)
      {
        yield return new UpdateAssemblyReferenceInMsBuildCommand(newOrUpdatedReference, existingReference, session, pathToAssembly, project);
      }
      else
      {
        yield return new AddAssemblyReferenceToMsBuildCommand(newOrUpdatedReference, session, pathToAssembly, project);
      }
      
      // Existence is checked when AddRange enumerates this iterator, that is, while commands are
      // being built and not when they execute.
      if (pathToAssembly.ExistsFile)
      {
        yield return new UpdateBinaryFileOnDiskCommand(newOrUpdatedReference.AssemblyContents, pathToAssembly);
      }
      else
      {
        yield return new AddBinaryFileOnDiskCommand(newOrUpdatedReference.AssemblyContents, pathToAssembly);
      }
    }

    private static IEnumerable<SqlProjectUpdateCommand> RemoveAssemblyReference(
      RdProjectItem? existingReference,
      [NotNull] IProject project,
      MsBuildProjectModelSession session)
    {
      yield return new DeleteReferenceInMsBuildCommand(existingReference, session, project);
    }

    private static Dictionary<string, RdProjectItem?> CreateReferences(IProjectMark projectMark, MsBuildProjectModelSession session)
    {
      var result = new Dictionary<string, RdProjectItem?>();

      var assemblyReferences = session.GetProjectItems(projectMark, "Reference");

      foreach (var rdProjectItem in assemblyReferences)
      {
        var sqlAssemblyReference = GetSqlAssemblyReference(rdProjectItem);

        if (sqlAssemblyReference is not null)
        {
          var (referenceName, sqlReference) = sqlAssemblyReference.Value;

          // Reference items without SqlAssemblyName metadata are skipped. If two items share a
          // name, the later one overwrites the earlier.
          result[referenceName] = sqlReference;
        }
      }
      
      var projectReferences = session.GetProjectItems(projectMark, "ProjectReference");

      foreach (var rdProjectItem in projectReferences)
      {
        var projectReference = GetNonSqlProjectReference(rdProjectItem);

        if (projectReference is not null)
        {
          var (referenceName, sqlReference) = projectReference.Value;

          // Assembly references take priority. If a Reference and a ProjectReference both map to
          // Foo, the Reference is kept. Among project references, the first one with a given name
          // wins.
          if (result.ContainsKey(referenceName))
          {
            continue;
          }

          result[referenceName] = sqlReference;
        }
      }

      return result;
    }

    private static ValueTuple<string,RdProjectItem?>? GetSqlAssemblyReference(RdProjectItem? rdProjectItem)
    {
      // Returns the name paired with the item, or null when the metadata value is null or empty.
      var sqlAssemblyReference = rdProjectItem.GetMetadata("SqlAssemblyName")?.EvaluatedValue;
      if (string.IsNullOrEmpty(sqlAssemblyReference))
      {
        return null;
      }

      return (sqlAssemblyReference, rdProjectItem);
    }
    
    private static ValueTuple<string,RdProjectItem?>? GetNonSqlProjectReference(RdProjectItem? rdProjectItem)
    {
      // The Name fallback applies only when SqlAssemblyName is absent. ?? ignores an empty value,
      // so an empty SqlAssemblyName leads to the null return below instead of falling back to
      // Name.
      var sqlAssemblyReference = rdProjectItem.GetMetadata("SqlAssemblyName")?.EvaluatedValue
        ?? rdProjectItem.GetMetadata("Name")?.EvaluatedValue;
      if (string.IsNullOrEmpty(sqlAssemblyReference))
      {
        return null;
      }

      return (sqlAssemblyReference, rdProjectItem);
    }
  }
}
