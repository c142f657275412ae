/*
 * Replaces the text of a project file through its in-memory document instead of writing the file
 * directly. The document for the project file is fetched or created via the document manager, and
 * its whole text is set to the given content. Errors are logged and returned as a failure status
 * naming the file.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal class UpdateProjectFileOnDiskCommand : SqlProjectUpdateCommand
  {
    private readonly string myContent;
    private readonly IProjectFile myProjectFile;
    private readonly DocumentManager myDocumentManager;
    private readonly ILogger myLogger = Logger.GetLogger<UpdateProjectFileOnDiskCommand>();


    public UpdateProjectFileOnDiskCommand([NotNull] string content,
      [NotNull] IProjectFile projectFile, [NotNull] DocumentManager documentManager)
    {
      myContent = content;
      myProjectFile = projectFile;
      myDocumentManager = documentManager;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
      try
      {
        // ReplaceNewLines with \n is applied before the text is set, so the document receives \n
        // line breaks.
        var documentContent = myContent.ReplaceNewLines("\n");
        DocumentUtil.SetText(myDocumentManager.GetOrCreateDocument(myProjectFile),
          documentContent);
        return SqlProjectUpdateCommandExecutionStatus.Success();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error updating document: {myProjectFile.Location}");
        return SqlProjectUpdateCommandExecutionStatus.Failure(
          Strings.SqlProj_ProjectUpdate_Cannot_Update_File.Format(myProjectFile.Name));
      }
    }
  }
}
