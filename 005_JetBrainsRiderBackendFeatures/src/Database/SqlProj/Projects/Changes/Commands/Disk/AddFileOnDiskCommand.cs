/*
 * Creates a file on disk as an undoable command, reporting failures as a status instead of
 * throwing. Execute first creates every missing ancestor directory of the target and records each
 * one it creates, then hands the writing to the subclass hook. Rollback deletes the file and then
 * removes the recorded directories, deepest first, each only if it is empty.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Diagnostics;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk
{
  internal abstract class AddFileOnDiskCommand<TContent> : SqlProjectUpdateCommand
  {
    [NotNull] private readonly TContent myContent;
    [NotNull] private readonly VirtualFileSystemPath myPathToFile;
    [NotNull] private readonly ILogger myLogger;
    /// <summary>
    /// Directories this command created, with the deepest on top, so Rollback removes children
    /// before their parents.
    /// </summary>
    [NotNull] private readonly Stack<VirtualFileSystemPath> myCreatedDirectories = new Stack<VirtualFileSystemPath>();

    protected AddFileOnDiskCommand([NotNull] TContent content,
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
        CreateDirectories(myPathToFile);
        WriteContentToFile(myPathToFile, myContent);

        return SqlProjectUpdateCommandExecutionStatus.Success();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error creating file on a disk: {myPathToFile}");
        return SqlProjectUpdateCommandExecutionStatus.Failure(
          Strings.SqlProj_ProjectUpdate_Cannot_Create_File.Format(myPathToFile.Name));
      }
    }

    public override void Rollback()
    {
      try
      {
        myPathToFile.DeleteFile();
        RemoveDirectories();
      }
      catch (Exception e)
      {
        myLogger.Error(e, $"Error rolling back file creation: {myPathToFile}");
      }
    }

    private void CreateDirectories(VirtualFileSystemPath pathToFile)
    {
      var directories = new Stack<VirtualFileSystemPath>();
      var currentDir = pathToFile.Parent;
      while (!currentDir.IsEmpty && !currentDir.ExistsDirectory)
      {
        directories.Push(currentDir);
        currentDir = currentDir.Parent;
      }

      while (!directories.IsEmpty())
      {
        var directory = directories.Pop();
        directory.CreateDirectory();
        myCreatedDirectories.Push(directory);
      }
    }

    private void RemoveDirectories()
    {
      while (!myCreatedDirectories.IsEmpty())
      {
        var directory = myCreatedDirectories.Pop();
        // A directory that now holds other entries is kept, so anything added beside this file
        // survives the rollback.
        if(directory.GetDirectoryEntries().IsEmpty())
          directory.DeleteDirectoryNonRecursive();
      }
    }
    
    protected abstract void WriteContentToFile(VirtualFileSystemPath path, TContent content);
  }
}
