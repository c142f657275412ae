/*
 * Replaces the content of an existing file as an undoable command, leaving the format to
 * subclasses through a read hook and a write hook. Execute reads the current content and keeps it
 * for Rollback, and only then writes the new content; Rollback writes the kept content back
 * through the same write hook. Failures are logged, and Execute reports them as a failure status.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Diagnostics;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal abstract class UpdateFileOnDiskCommand<TContent> : SqlProjectUpdateCommand
  {
    [NotNull] private readonly TContent myContent;
    [NotNull] private readonly VirtualFileSystemPath myPathToFile;
    [NotNull] private readonly ILogger myLogger;
    /// <summary>
    /// Null until Execute has read the file; Rollback skips restoring while it is null, such as
    /// when the read threw.
    /// </summary>
    private TContent myOldFileContent;

    protected UpdateFileOnDiskCommand([NotNull] TContent content,
      [NotNull] VirtualFileSystemPath pathToFile, [NotNull] ILogger logger)
    {
      myContent = content;
      myPathToFile = pathToFile;
      myLogger = logger;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
      try
      {
        // If this read throws, the write is skipped and the file is left unchanged.
        myOldFileContent = ReadContentFromFile(myPathToFile);
        WriteContentToFile(myPathToFile, myContent);
        return SqlProjectUpdateCommandExecutionStatus.Success();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error writing new file content to {myPathToFile}");
        return SqlProjectUpdateCommandExecutionStatus.Failure(
          Strings.SqlProj_ProjectUpdate_Cannot_Update_File.Format(myPathToFile.Name));
      }
    }

    public override void Rollback()
    {
      try
      {
        if (myOldFileContent != null)
          WriteContentToFile(myPathToFile, myOldFileContent);
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error during rollback, file = {myPathToFile}");
      }
    }

    protected abstract void WriteContentToFile(VirtualFileSystemPath path, TContent content);
    
    protected abstract TContent ReadContentFromFile(VirtualFileSystemPath path);
  }
}
