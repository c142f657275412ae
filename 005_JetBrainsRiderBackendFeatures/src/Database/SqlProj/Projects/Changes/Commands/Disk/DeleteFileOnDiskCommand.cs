/*
 * Deletes a file on disk as an undoable command. Execute reads the whole file into memory before
 * deleting it, so Rollback can write those bytes back. Errors in either step are logged, and
 * Execute turns them into a failure status.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal class DeleteFileOnDiskCommand : SqlProjectUpdateCommand
  {
    private readonly VirtualFileSystemPath myPathToFile;
    /// <summary>
    /// Stays null if the read in Execute failed, in which case Rollback writes nothing.
    /// </summary>
    private byte[] myOldFileContent;
    private readonly ILogger myLogger = Logger.GetLogger<DeleteFileOnDiskCommand>();

    public DeleteFileOnDiskCommand([NotNull] VirtualFileSystemPath pathToFile)
    {
      myPathToFile = pathToFile;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
      try
      {
        // The read comes before the delete; if the read throws, the file is left in place.
        myOldFileContent = myPathToFile.ReadAllBytes();
        myPathToFile.DeleteFile();
        return SqlProjectUpdateCommandExecutionStatus.Success();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error deleting file on a disk: {myPathToFile}");
        return SqlProjectUpdateCommandExecutionStatus.Failure(Strings.SqlProj_ProjectUpdate_Cannot_Delete_File.Format(myPathToFile.Name));
      }
    }

    public override void Rollback()
    {
      try
      {
        if (myOldFileContent != null)
          myPathToFile.WriteAllBytes(myOldFileContent);
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error rolling back deleting file on a disk: {myPathToFile}");
      }
    }
  }
}
