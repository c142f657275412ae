/*
 * Creates uniquely named session folders and moves snapshot files into a snapshot store. It moves
 * the file directly when source and destination share a root, and otherwise copies it and then
 * deletes the source.
 */
using System;
using JetBrains.Application.Progress;
using JetBrains.Profiler.Snapshot.Storage;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Profiler.ProfilingSessions.Util
{
  public static class SessionsUtil
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(SessionsUtil));

    private const string SnapshotDirTemplate = "dt_{0:yyMMdd_hhmmssfff}";
    private const string SnapshotNameTemplate = "dtsn_{0:yyyy-MM-dd_HHmmssfff}_";

    public static FileSystemPath CreateSessionDirectory(FileSystemPath storage)
    {
      FileSystemPath result;
      var index = 0;
      var baseName = "dt_" + DateTime.Now.ToString("yyMMdd_hhmmssfff");

      // Appends " (1)", " (2)" and so on until the name is free; if dt_X and dt_X (1) already
      // exist, dt_X (2) is created.
      do
      {
        var suffix = index > 0 ? $"{baseName} ({index})" : baseName;
        result = storage.Combine(suffix);
        ++index;
      } while (result.ExistsDirectory);

      result.CreateDirectory();
      return result;
    }

    public static FileSystemPath MoveSnapshotToStore(FileSystemPath indexFile, FileSystemPath artefactsStore, out bool succeed)
    {
      var now = DateTime.Now.ToUniversalTime();

      var defaultStore = FileSystemPathEx.Combine(Environment.SpecialFolder.Personal, (RelativePath)"Snapshots");
      // A null or empty store sends the file straight into Snapshots under the user's Personal
      // folder; otherwise each call uses a new timestamped subfolder of the store.
      var moveToFolder = artefactsStore == null || (artefactsStore == FileSystemPath.Empty) ? defaultStore : artefactsStore / string.Format(SnapshotDirTemplate, now);
      if (!moveToFolder.ExistsDirectory)
        moveToFolder.CreateDirectory();

      var resultIndexFile = FileSystemDefinition.CreateTemporaryFile(moveToFolder, ".tmp", string.Format(SnapshotNameTemplate, now));

      ourLogger.Verbose("MoveSnapshotToStore: source file {0}, destination {1}", indexFile.QuoteIfNeeded(), resultIndexFile.QuoteIfNeeded());
      
      try
      {
        IProgressIndicator progress = NullProgressIndicator.Create();
        // On the same root the snapshot is moved. Across roots it is copied and the source is then
        // deleted, each step using a fresh null progress indicator.
        if (moveToFolder.GetRootDir().Equals(indexFile.Directory.GetRootDir()))
        {
          SnapshotUtil.Move(progress, indexFile, resultIndexFile);
        }
        else
        {
          SnapshotUtil.Copy(progress, indexFile, resultIndexFile);
          progress = NullProgressIndicator.Create();
          SnapshotUtil.Delete(progress, indexFile, false, true);
        }
      }
      catch (Exception)
      {
        // On any exception the caller gets the original index path back with succeed set to false.
        succeed = false;
        return indexFile;
      }

      succeed = true;

      return resultIndexFile;
    }
  }
}
