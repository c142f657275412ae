/*
 * Updates the item for a file in an MSBuild project through an MSBuild project model session, as a
 * command that returns a status instead of throwing. Execute turns the file's absolute path into a
 * path relative to the project location and passes it, with the file's item identity, the literal
 * "Build" and the optional metadata, to MsBuildProjectModelOperations.UpdateItem. Any exception is
 * logged together with the path and metadata and reported as a failure status naming the file.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild
{
  internal class UpdateFileInMsBuildCommand : SqlProjectUpdateCommand
  {
    private readonly VirtualFileSystemPath myPathToFile;
    private readonly IProjectFile myProjectFile;
    [NotNull] private readonly MsBuildProjectModelSession mySession;
    private readonly IProject myProject;
    private readonly IProjectMark myProjectMark;
    /// <summary>
    /// Optional item metadata handed unchanged to UpdateItem; null when the caller omits it.
    /// </summary>
    [CanBeNull] private readonly List<RdItemMetadata> myMetadata;
    private readonly ILogger myLogger = Logger.GetLogger<UpdateFileInMsBuildCommand>();

    public UpdateFileInMsBuildCommand([NotNull] VirtualFileSystemPath pathToFile,
      [NotNull] IProjectFile projectFile, [NotNull] MsBuildProjectModelSession session, [NotNull] IProject project, 
      [NotNull] IProjectMark projectMark, [CanBeNull] List<RdItemMetadata> metadata = null)
    {
      myPathToFile = pathToFile;
      myProjectFile = projectFile;
      mySession = session;
      myProject = project;
      myProjectMark = projectMark;
      myMetadata = metadata;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
      try
      {
        // E.g. a file at /repo/Db/Tables/T.sql, with myProject.Location equal to /repo/Db, gives
        // Tables/T.sql.
        var relativePath = myPathToFile.MakeRelativeTo(myProject.Location).FullPath;
        MsBuildProjectModelOperations.UpdateItem(mySession, myProjectMark,
          myProjectFile.GetProjectItemIdentity(), "Build", relativePath, myMetadata);
        
        return SqlProjectUpdateCommandExecutionStatus.Success();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error updating msbuild item: {myPathToFile}, metadata: {myMetadata.QuoteListIfNeeded()}");
        return SqlProjectUpdateCommandExecutionStatus.Failure(Strings.SqlProj_ProjectUpdate_Cannot_Update_MsBuild_Item.Format(myProjectFile.Name));
      }
    }
  }
}
