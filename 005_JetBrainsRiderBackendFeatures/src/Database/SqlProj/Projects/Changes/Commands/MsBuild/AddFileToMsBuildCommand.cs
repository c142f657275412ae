/*
 * Adds a file to the MSBuild-backed SQL project as an item, as one SqlProjectUpdateCommand. The
 * constructor only stores the target path, session, project, project mark and optional metadata.
 * Execute makes the path relative to the project and calls MsBuildProjectModelOperations.AddItem
 * with the BUILD build action. Any exception is logged and returned as a Failure status carrying
 * the file name.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Interruption;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;

internal class AddFileToMsBuildCommand : SqlProjectUpdateCommand
{
    private readonly VirtualFileSystemPath myPathToFile;
    private readonly MsBuildProjectModelSession mySession;
    private readonly IProject myProject;
    private readonly IProjectMark myProjectMark;
    private readonly ILogger myLogger = Logger.GetLogger<AddFileToMsBuildCommand>();
    /// <summary>
    /// This is null when the caller passes no metadata, and it is forwarded unchanged to AddItem
    /// and into the error log.
    /// </summary>
    [CanBeNull] private readonly List<RdItemMetadata> myMetadata;

    public AddFileToMsBuildCommand(
        [NotNull] VirtualFileSystemPath pathToFile,
        [NotNull] MsBuildProjectModelSession session,
        [NotNull] IProject project,
        [NotNull] IProjectMark projectMark,
        [CanBeNull] List<RdItemMetadata>? metadata = null)
    {
        myPathToFile = pathToFile;
        mySession = session;
        myProject = project;
        myProjectMark = projectMark;
        myMetadata = metadata;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
        try
        {
            // Items are written relative to the project location, so with a location of /db and a
            // file at /db/Tables/T.sql, the included path is Tables/T.sql.
            var relativePath = myPathToFile.MakeRelativeTo(myProject.Location).FullPath;
            MsBuildProjectModelOperations.AddItem(mySession, myProjectMark, BuildAction.BUILD.Value,
                relativePath, myMetadata);
            return SqlProjectUpdateCommandExecutionStatus.Success();
        }
        catch (Exception e)
        {
            myLogger.Error(e,
                $"Error creating msbuild item: {myPathToFile}, metadata: {myMetadata.QuoteListIfNeeded()}");
            return SqlProjectUpdateCommandExecutionStatus.Failure(
                Strings.SqlProj_ProjectUpdate_Cannot_Add_MsBuild_Item.Format(myPathToFile.Name));
        }
    }
}
