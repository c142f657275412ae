/*
 * Carries out virtual file system operations for a target environment by sending each one as a
 * synchronous, interruptible request on the shared InteractionContextModel, all bounded by one
 * 30-second timeout. Replies come back as a success variant or an RdVfsOperationFailure. Most
 * methods unwrap them with GetOrThrow or ThrowIfNotSuccess, while a few turn failures into empty
 * or default results instead. The metadata getters all read from a single attributes request made
 * through GetFileSystemEntryInfo. Streams go to the injected factory, and new watchers go to the
 * injected registry. Local paths map to target paths by treating myRoot as "/" on the target side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.IDE;
using JetBrains.Ijent.FileSystem.Streams;
using JetBrains.Ijent.FileSystem.Utils;
using JetBrains.Ijent.FileSystem.Watchers;
using JetBrains.Ijent.Utils;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Ijent.FileSystem;

internal class IjentFileSystemInteraction : IVirtualFileSystemInteraction
{
  /// <summary>
  /// Passed as the timeout to every SyncInterruptible call in this class.
  /// </summary>
  private static readonly TimeSpan ourVfsOperationTimeout = TimeSpan.FromSeconds(30);

  private readonly ILogger myLogger = Logger.GetLogger<IjentFileSystemInteraction>();
  private readonly InteractionContextModel myModel;
  private readonly IInteractionContext myContext;
  private readonly IjentFileStreamFactory myFileStreamFactory;
  private readonly IJentFileWatchers myIJentFileWatchers;

  /// <summary>
  /// Local-side root that GetTargetEnvironmentPath strips, GetLocalMachinePath prepends and
  /// AcceptsPath tests against. It is parsed with the local context, not the target one.
  /// </summary>
  private readonly VirtualFileSystemPath myRoot;

  public IjentFileSystemInteraction(
    [NotNull] InteractionContextModel model,
    [NotNull] IInteractionContext context,
    [NotNull] IjentFileStreamFactory fileStreamFactory,
    [NotNull] IJentFileWatchers watchers,
    [NotNull] string root)
  {
    myModel = model;
    myContext = context;
    myFileStreamFactory = fileStreamFactory;
    myIJentFileWatchers = watchers;

    myRoot = VirtualFileSystemPath.Parse(root, InteractionContext.Local);
  }

  /// <summary>
  /// This separates entries in a path list, not directory names: ';' for a Windows target and ':'
  /// otherwise.
  /// </summary>
  public char PathSeparator => myContext.IsWindowsContext ? ';' : ':';

  /// <summary>
  /// A failure reply is not thrown here: any reply that is not RdGetExistsSuccess reads as Missing.
  /// </summary>
  public FileSystemPath.Existence GetExists(VirtualFileSystemPath path) => (myModel.GetExists.SyncInterruptible(path.ToRd(), ourVfsOperationTimeout) as RdGetExistsSuccess)?.Result.FromRd() ?? FileSystemPath.Existence.Missing;

  public Stream GetWriteonlyStream(VirtualFileSystemPath path, FileMode fileMode, FileShare fileShare) => myFileStreamFactory.CreateWriteOnly(path, fileMode, fileShare);

  /// <summary>
  /// Only the path reaches the factory; fileMode and fileShare are not passed on.
  /// </summary>
  public Stream GetReadonlyStream(VirtualFileSystemPath path, FileMode fileMode, FileShare fileShare) => myFileStreamFactory.CreateReadOnly(path);

  /// <summary>
  /// Each call makes its own attributes request. A null time becomes an IOException tagged with the
  /// access path, and building that tag costs one more remote request through GetFileAccessPath.
  /// </summary>
  public DateTime GetFileModificationTimeUtc(VirtualFileSystemPath path)
  {
    var fileSystemInfo = GetFileSystemEntryInfo(path);
    return fileSystemInfo.LastModifiedTime ?? throw new IOException("Could not get file modification time").WithSensitiveData("Path", GetFileAccessPath(path));
  }

  public void SetFileModificationTimeUtc(VirtualFileSystemPath path, DateTime value)
  {
    // The UTC time is sent as milliseconds since the Unix epoch.
    var setArgs = new RdSetFileModificationTimeArgs(path.ToRd(), new DateTimeOffset(value.ToUniversalTime()).ToUnixTimeMilliseconds());
    // A non-success reply throws here, so the time is either set or an exception escapes.
    myModel.SetFileModificationTime.SyncInterruptible(setArgs, ourVfsOperationTimeout).ThrowIfNotSuccess();
  }

  public DateTime GetFileCreationTimeUtc(VirtualFileSystemPath path)
  {
    var fileSystemInfo = GetFileSystemEntryInfo(path);
    return fileSystemInfo.CreationTime ?? throw new IOException("Could not get file creation time").WithSensitiveData("Path", GetFileAccessPath(path));
  }

  public DateTime GetFileLastAccessedTimeUtc(VirtualFileSystemPath path)
  {
    // Our implementation does NOT update the last access time of a file. Ignoring it and returning creation time instead.
    var fileSystemInfo = GetFileSystemEntryInfo(path);
    return fileSystemInfo.CreationTime ?? throw new IOException("Could not get last access time").WithSensitiveData("Path", GetFileAccessPath(path));
  }

  public FileAttributes GetAttributes(VirtualFileSystemPath path) => GetFileSystemEntryInfo(path).ToFileAttributes();

  /// <summary>
  /// Any exception from the attributes request or its conversion yields (FileAttributes)0, meaning
  /// no flags set, rather than propagating.
  /// </summary>
  public FileAttributes TryGetAttributes(VirtualFileSystemPath path)
  {
    try
    {
      return GetAttributes(path);
    }
    catch (Exception)
    {
      return (FileAttributes) 0;
    }
  }

  public long GetFileLength(VirtualFileSystemPath path) => GetFileSystemEntryInfo(path).Length;

  /// <summary>
  /// With files null, both files and directories are requested. With true, only files are
  /// requested, and with false, only directories; for example, files=false gives
  /// includeFiles=false, includeDirs=true.
  /// </summary>
  public IEnumerable<VirtualFileSystemPath> GetDirectoryEntries(
    VirtualFileSystemPath path,
    string mask,
    bool? files,
    FileSystemPathInternStrategy internStrategy
  )
  {
    var args = new RdGetDirectoryContentsArgs(
      path: path.ToRd(),
      mask: mask,
      includeFiles: files == null || (bool) files,
      includeDirs: files == null || !(bool) files
    );

    var result = myModel.GetDirectoryEntriesSimple.SyncInterruptible(args, ourVfsOperationTimeout);


    // A missing directory or file yields an empty array. Other failures are rethrown as converted
    // exceptions, and an unrecognized reply type throws ArgumentOutOfRangeException.
    switch (result)
    {
      case RdVfsOperationFailure err:
        switch (err.Exception.Type)
        {
          case RdExceptionType.DirectoryNotFound:
          case RdExceptionType.FileNotFound:
            return Array.Empty<VirtualFileSystemPath>();
          default:
            throw err.Exception.FromRd();
        }
      
      case RdGetDirectoryEntriesSimpleSuccess success:
        return success.Entries.Select(x => x.FromRd()).ToArray();
      default: 
        throw new ArgumentOutOfRangeException(nameof(result)); 
    }

  }

  /// <summary>
  /// output is replaced only when the remote returns at least one entry. On an empty result or a
  /// not-found failure, the caller's collection is left as it was.
  /// </summary>
  public void GetDirectoryEntries(VirtualFileSystemPath path, RelativePath subdir, string mask, PathSearchFlags flags,
    ref ICollection<VirtualDirectoryEntryData> output)
  {
    var args = new RdGetDirectoryEntriesArgs(path: path.ToRd(), mask: mask, flags: flags.ToRd());
    var result = myModel.GetDirectoryEntries.SyncInterruptible(args, ourVfsOperationTimeout);

    switch (result)
    {
      case RdVfsOperationFailure err:
        switch (err.Exception.Type)
        {
          case RdExceptionType.DirectoryNotFound:
          case RdExceptionType.FileNotFound:
            break;
          default:
            throw err.Exception.FromRd();
        }

        break;

      case RdGetDirectoryEntriesSuccess success:
        if (success.Entries.Count > 0)
          output = success.Entries.Select(x => x.FromRd()).ToArray();
        break;
      default:
        throw new ArgumentOutOfRangeException(nameof(result)); 
    }
  }

  /// <summary>
  /// nAttempts is forwarded to the remote side, and any non-success reply throws. isDirectory
  /// reports what the remote side says about the deleted entry.
  /// </summary>
  public void DeleteFile(VirtualFileSystemPath path, out bool isDirectory, int nAttempts)
  {
    var deleteArgs = new RdDeleteArgs(path.ToRd(), nAttempts);
    var result = myModel.DeleteFile.SyncInterruptible(deleteArgs, ourVfsOperationTimeout).GetOrThrow<RdDeleteFileSuccess>();

    isDirectory = result.IsDirectory;
  }

  /// <summary>
  /// Failures are returned through exception instead of being thrown. Any reply that is not an
  /// RdVfsOperationFailure leaves exception null.
  /// </summary>
  public void DeleteDirectoryNonRecursive(VirtualFileSystemPath path, int retryCount, out Exception? exception)
  {
    var deleteArgs = new RdDeleteArgs(path.ToRd(), retryCount);

    exception = (myModel.DeleteDirectoryNonRecursive.SyncInterruptible(deleteArgs, ourVfsOperationTimeout) as RdVfsOperationFailure)?.Exception.FromRd();
  }

  /// <summary>
  /// Returns the caller's path unchanged, not a path reported back by the remote side.
  /// </summary>
  public VirtualFileSystemPath CreateDirectory(VirtualFileSystemPath path)
  {
    myModel.CreateDirectory.SyncInterruptible(path.ToRd(), ourVfsOperationTimeout).ThrowIfNotSuccess();

    return path;
  }

  public VirtualFileSystemEntryInfo GetInfo(VirtualFileSystemPath path) => GetFileSystemEntryInfo(path).ToVirtualFileSystemEntryInfo(path);


  public void SetAttributes(VirtualFileSystemPath path, FileAttributes fileAttributes)
  {
    var args = new RdSetFileAttributesArgs(path.ToRd(), fileAttributes.ToRd());
    myModel.SetAttributes.SyncInterruptible(args, ourVfsOperationTimeout).ThrowIfNotSuccess();
  }

  public void CopyFile(VirtualFileSystemPath path, VirtualFileSystemPath destinationFilePath, bool overwrite)
  {
    var args = new RdCopyFileArgs(path.ToRd(), destinationFilePath.ToRd(), overwrite);
    myModel.CopyFile.SyncInterruptible(args, ourVfsOperationTimeout).ThrowIfNotSuccess();
  }

  /// <summary>
  /// The request is keyed by the context id rather than by a path. The returned string is parsed in
  /// the target context.
  /// </summary>
  public VirtualFileSystemPath GetTempPath()
  {
    var result = myModel.GetTempPath.SyncInterruptible(myContext.ContextId, ourVfsOperationTimeout);
    return VirtualFileSystemPath.TryParse(result.GetOrThrow<RdPathOperationSuccess>().Path.Value, myContext);
  }

  /// <summary>
  /// Sent as a directory move request with no overwrite option, unlike MoveFile.
  /// </summary>
  public void Move(VirtualFileSystemPath virtualFileSystemPath, VirtualFileSystemPath destinationFilePath)
  {
    var args = new RdMoveDirectoryArgs(virtualFileSystemPath.ToRd(), destinationFilePath.ToRd());
    myModel.MoveDirectory.SyncInterruptible(args, ourVfsOperationTimeout).ThrowIfNotSuccess();
  }

  /// <summary>
  /// The move request reuses the copy argument type for source, destination and overwrite.
  /// </summary>
  public void MoveFile(VirtualFileSystemPath source, VirtualFileSystemPath dst, bool overwrite)
  {
    var args = new RdCopyFileArgs(source.ToRd(), dst.ToRd(), overwrite);
    myModel.MoveFile.SyncInterruptible(args, ourVfsOperationTimeout).ThrowIfNotSuccess();
  }

  public VirtualFileSystemPath GetLongPath(VirtualFileSystemPath virtualFileSystemPath)
  {
    var result = myModel.GetLongPath.SyncInterruptible(virtualFileSystemPath.ToRd(), ourVfsOperationTimeout);
    return VirtualFileSystemPath.TryParse(result.GetOrThrow<RdPathOperationSuccess>().Path.Value, myContext);
  }

  /// <summary>
  /// An empty path returns an empty string without a remote request. Otherwise the reply is parsed
  /// in the target context, and its full path string is returned.
  /// </summary>
  public string GetFileAccessPath(VirtualFileSystemPath fileSystemPathBase)
  {
    if (fileSystemPathBase.IsEmpty)
      return string.Empty;

    var result = myModel.GetFileAccessPath.SyncInterruptible(fileSystemPathBase.ToRd(), ourVfsOperationTimeout);
    return VirtualFileSystemPath.TryParse(result.GetOrThrow<RdPathOperationSuccess>().Path.Value, myContext).FullPath;
  }

  public VirtualFileSystemPath GetFinalPathName(VirtualFileSystemPath path, bool isDirectory)
  {
    var args = new RdGetFinalPathNameArgs(path.ToRd(), isDirectory);
    var result = myModel.GetFinalPathName.SyncInterruptible(args, ourVfsOperationTimeout);

    return VirtualFileSystemPath.TryParse(result.GetOrThrow<RdPathOperationSuccess>().Path.Value, myContext);
  }

  /// <summary>
  /// The remote request returns the watcher id. notifyFilter is not sent and is kept only on the
  /// local watcher object, which is registered with myIJentFileWatchers before being returned.
  /// </summary>
  public JetFileSystemWatcher CreateWatcher(VirtualFileSystemPath path, string filter, NotifyFilters notifyFilter, bool includeSubdirectories, JetFileSystemWatcher.IWatcherEvents watcherEvents)
  {
    var args = new RdCreateWatcherArgs(path.ToRd(), includeSubdirectories, filter);
    var id = myModel.CreateWatcher.SyncInterruptible(args, ourVfsOperationTimeout);
    var ijentWatcher = new IJentFileWatcher(id, path, filter, notifyFilter, includeSubdirectories, watcherEvents);

    myIJentFileWatchers.RegisterWatcher(ijentWatcher);
    return ijentWatcher;
  }

  /// <summary>
  /// Gets the path of an item as seen by processes in the target environment.
  ///
  /// A local path under the root is made relative to the root and placed under "/".
  /// Any other path is returned with its separators normalized for the target environment.
  /// </summary>
  /// <param name="path">the local machine path.</param>
  /// <exception cref="NotSupportedException">If the target environment is Windows.</exception>
  public string GetTargetEnvironmentPath(string path)
  {
    var fileSystemPath = VirtualFileSystemPath.TryParse(path, InteractionContext.Local);
    if (fileSystemPath.IsEmpty || !fileSystemPath.StartsWith(myRoot))
      return path.NormalizeSeparators(GetSeparatorStyle());

    var relativeTo = fileSystemPath.MakeRelativeTo(myRoot);

    if (!myContext.IsWindowsContext)
      return VirtualFileSystemPath.Parse("/", myContext).Combine(relativeTo).FullPath;

    throw new NotSupportedException("Windows is not supported yet as a target environment");
  }

  /// <summary>
  /// GetTargetEnvironmentPath' reverse.
  /// </summary>
  public string GetLocalMachinePath(VirtualFileSystemPath path)
  {
    // Each component of the target path is appended under myRoot in order. For example,
    // "/src/a.cs" becomes myRoot combined with src and then a.cs.
    var pathWithoutRoot = myRoot;
    foreach (var component in path.Components)
      pathWithoutRoot = pathWithoutRoot.CombineWithShortName(component.ToString());


    return pathWithoutRoot.FullPath;
  }

  /// <summary>
  /// A local path belongs to this interaction exactly when it lies under myRoot.
  /// </summary>
  public bool AcceptsPath(FileSystemPath localMachinePath) => localMachinePath.ToVirtualFileSystemPath().StartsWith(myRoot);

  /// <summary>
  /// One GetAttributes round trip per call, and a non-success reply throws. The raw attributes are
  /// wrapped so the time, length and attribute getters can read them.
  /// </summary>
  [NotNull]
  private RdFileSystemEntryInfo GetFileSystemEntryInfo([NotNull] VirtualFileSystemPath path)
  {
    return new RdFileSystemEntryInfo(myModel.GetAttributes.SyncInterruptible(path.ToRd(), ourVfsOperationTimeout).GetOrThrow<RdGetAttributesSuccess>().Attributes);
  }

  /// <summary>
  /// Used only for paths outside the root: Windows targets get the Interim style and all others get
  /// the Unix style.
  /// </summary>
  private FileSystemPathEx.SeparatorStyle GetSeparatorStyle()
  {
    return myContext.IsWindowsContext
      ? FileSystemPathEx.SeparatorStyle.Interim
      : FileSystemPathEx.SeparatorStyle.Unix;
  }
}
