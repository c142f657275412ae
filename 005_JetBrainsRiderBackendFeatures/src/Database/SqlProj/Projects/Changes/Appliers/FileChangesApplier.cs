/*
 * Turns the file part of a project change set into commands that edit the MSBuild project and the
 * files on disk. CreateCommands collects deletions, then content updates, then creations, and
 * returns them in that order as one array. Every path in the change set is resolved against the
 * project location. Each created or deleted file gets a pair of commands, with the MSBuild edit
 * first and the disk edit second. The per-file helpers are lazy iterators, so their project
 * lookups run only when ToArray enumerates them.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.DocumentManagers;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Appliers
{
  [SolutionComponent]
  internal class FileChangesApplier : ISqlProjectChangesApplier
  {
    private readonly ILogger myLogger;
    /// <summary>
    /// Only the update path uses this, which is why the update helpers are instance methods while
    /// the others are static.
    /// </summary>
    private readonly DocumentManager myDocumentManager;

    public FileChangesApplier(ILogger logger, DocumentManager documentManager)
    {
      myLogger = logger;
      myDocumentManager = documentManager;
    }
    
    public ICollection<SqlProjectUpdateCommand> CreateCommands(
      RdSqlProjectChanges rdProjectChanges,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      var filesChanges = rdProjectChanges.FilesChanges;

      var deleteCommands = GetDeleteCommands(filesChanges, project, projectMark, session);
      var updateCommands = GetUpdateCommands(filesChanges, project);
      var createCommands = GetCreateCommands(filesChanges, project, projectMark, session);

      // Union keeps the order of its inputs, so the array lists deletes before updates before
      // creates. It also drops any command that is equal, under default equality, to one already
      // yielded.
      return deleteCommands.Union(updateCommands).Union(createCommands).ToArray();
    }

    private static IEnumerable<SqlProjectUpdateCommand> GetDeleteCommands(
      RdSqlProjectFilesChanges filesChanges,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      return filesChanges.FilesToDelete.SelectMany(fileToDelete => DeleteFile(fileToDelete, project, projectMark, session));
    }
    
    private static IEnumerable<SqlProjectUpdateCommand> GetCreateCommands(
      RdSqlProjectFilesChanges filesChanges,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      return filesChanges.FilesToCreate.SelectMany(fileToCreate => CreateFile(fileToCreate, project, projectMark, session));
    }
    
    private IEnumerable<SqlProjectUpdateCommand> GetUpdateCommands(
      RdSqlProjectFilesChanges filesChanges,
      IProject project)
    {
      return filesChanges.FilesToUpdate.SelectMany(fileToUpdate => UpdateFile(fileToUpdate, project));
    }
    
    private static IEnumerable<SqlProjectUpdateCommand> CreateFile(
      [NotNull] RdSqlProjectCreateFile? fileToCreate,
      [NotNull] IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      // The relative path from the change set is resolved against the project folder.
      var absolutePathToFile = VirtualFileSystemPath.ParseRelativelyTo(fileToCreate.Path, project.Location);
      
      yield return new AddFileToMsBuildCommand(absolutePathToFile, session, project, projectMark, null);
      yield return new AddTextFileOnDiskCommand(fileToCreate.Content, absolutePathToFile);
    }
    
    private static IEnumerable<SqlProjectUpdateCommand> DeleteFile(
      [NotNull] RdSqlProjectDeleteFile? fileToDelete,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      var absolutePathToFile = VirtualFileSystemPath.ParseRelativelyTo(fileToDelete.Path, project.Location);
      
      var existingProjectFile = project
        .FindProjectItemsByLocation(absolutePathToFile)
        .OfType<IProjectFile>()
        .SingleItem();

      // When the lookup gives no project file, no commands are produced, so deleting a path the
      // project model does not track is skipped rather than failing.
      if (existingProjectFile is null)
      {
        yield break;
      }
      
      yield return new DeleteFileInMsBuildCommand(existingProjectFile, session, projectMark);
      yield return new DeleteFileOnDiskCommand(absolutePathToFile);
    }
    
    private IEnumerable<SqlProjectUpdateCommand> UpdateFile(RdSqlProjectUpdateFile? fileToUpdate, IProject project)
    {
      var absolutePathToFile = VirtualFileSystemPath.ParseRelativelyTo(fileToUpdate.Path, project.Location);

      var projectFile = project
        .FindProjectItemsByLocation(absolutePathToFile)
        .OfType<IProjectFile>()
        .SingleItem();

      // Files that belong to the project are updated through the command that takes the document
      // manager. Paths outside the project model fall through to a plain disk write.
      if (projectFile is not null)
      {
        yield return new UpdateProjectFileOnDiskCommand(fileToUpdate.Content, projectFile, myDocumentManager);
        yield break;
      }

      yield return new UpdateTextFileOnDiskCommand(fileToUpdate.Content, absolutePathToFile);
    }
  }
}
