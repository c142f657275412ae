using System;
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  /// <summary>
  /// Operations on snapshot files on disk: storage folders, rename, delete and lock queries.
  /// </summary>
  public interface ISnapshotUtils
  {
    /// <summary>
    /// Returns a storage folder for a new snapshot built from its name and creation date, distinct
    /// from folders already there.
    /// </summary>
    FileSystemPath GetUniqueSnapshotDirectory(FileSystemPath storageDir, string snapshotName, DateTime snapshotCreationDate);

    /// <summary>
    /// Renames snapshot.
    /// The function renames snapshot file (which <paramref name="srcIndexFile"/> points to), 
    /// related snapshot files and snapshot directory (optional). Snapshot directory is renamed if only
    /// <paramref name="renameDirectory"/> is true and <paramref name="srcIndexFile"/> is located inside
    /// directory which has the same name as snapshot file and timestamp in directory name equals with
    /// timestamp in the snapshot file name.
    /// </summary>
    /// <param name="progress">Progress indicator.</param>
    /// <param name="srcIndexFile">Path to the snapshot which we are renaming.</param>
    /// <param name="snapshotCreationDate">Snapshot creation date (Local Time).</param>
    /// <param name="renameDirectory">If true function renames snapshot directory if the conditions are met (see method description).</param>
    /// <param name="dstIndexFileNameWithoutExt">Destination file name without extension.</param>
    /// <returns>Path to the snapshot index file after renaming.</returns>
    FileSystemPath RenameSnapshot(FileSystemPath srcIndexFile, DateTime snapshotCreationDate, string dstIndexFileNameWithoutExt, bool renameDirectory, IProgressIndicator progress);

    /// <summary>
    /// Delete snapshot.
    /// The function deletes snapshot index, snapshot folder and all related to the snapshot files.
    /// </summary>
    /// <param name="srcIndexFile">Path to index file.</param>
    /// <param name="tryDeleteDirectoryIfEmpty">If true, index file directory will be deleted if it's empty.</param>
    // MelbeTra disable once MethodOverloadWithOptionalParameter
    void Delete(IProgressIndicator progress, FileSystemPath srcIndexFile, bool tryDeleteDirectoryIfEmpty = false);

    /// <summary>
    /// Returns set of locked paths related to the snapshot.
    /// </summary>
    IEnumerable<FileSystemPath> Locked(FileSystemPath indexFile);
  }
}
