/*
 * Deletes old log files from two fixed subfolders of the log folder, "SolutionBuilder" and
 * "LoadProjects". It does this once when the component is created, and again whenever Cleanup is
 * called.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System.Runtime.ExceptionServices;

namespace JetBrains.Rider.Backend.Features.Loggers
{
  [ShellComponent]
  public class LogFilesAutoCleanupManager
  {
    private readonly List<FileSystemPath> myLogSubFolders = new List<FileSystemPath>();


    public LogFilesAutoCleanupManager()
    {
      myLogSubFolders.Add(Logger.LogFolderPath / "SolutionBuilder");
      myLogSubFolders.Add( Logger.LogFolderPath / "LoadProjects");
      Cleanup();
    }
    
    /// <summary>
    /// In .NET Framework, this attribute lets the catch inside this method also see corrupted-state
    /// exceptions. Subfolders that do not exist are skipped.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public void Cleanup()
    {
      Logger.CatchSilent(() =>
      {
        foreach (var folder in myLogSubFolders)
        {
          if (folder.ExistsDirectory)
            Logger.CleanupOldLogFiles(folder);
        }
      });
    }
  }
}
