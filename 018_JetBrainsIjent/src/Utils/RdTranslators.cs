/*
 * Converts values between the Rd protocol model and local .NET and platform types: path existence,
 * errors, search flags, file attributes, entry info, directory entries, platform, watcher changes
 * and special folders. The enum mappings for existence, errors, platform and change type throw
 * ArgumentOutOfRangeException on a value they do not list. The special-folder mapping returns null
 * instead. The directory-entry translator wraps its raw attributes in an RdFileSystemEntryInfo and
 * reuses ToFileAttributes and the time accessors, so attribute rules stay in one place.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.IDE;
using JetBrains.Ijent.FileSystem.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.Utils;
using Environment = System.Environment;

internal static class RdTranslators
{
  /// <summary>
  /// Existing maps to File specifically, and ExistingDirectory to Directory; any other remote value
  /// throws rather than defaulting to Missing.
  /// </summary>
  public static FileSystemPath.Existence FromRd(this RdFileSystemPathExistence rdExistence)
  {
    return rdExistence switch
    {
      RdFileSystemPathExistence.Existing => FileSystemPath.Existence.File,
      RdFileSystemPathExistence.ExistingDirectory => FileSystemPath.Existence.Directory,
      RdFileSystemPathExistence.Missing => FileSystemPath.Existence.Missing,
      _ => throw new ArgumentOutOfRangeException(nameof(rdExistence), rdExistence, null)
    };
  }

  /// <summary>
  /// Keeps the remote message but collapses PathTooLong, NotEnoughMemory and OutOfMemory into a
  /// plain IOException, so those three can only be told apart by message text. An unlisted type
  /// throws ArgumentOutOfRangeException from here instead of returning an exception.
  /// </summary>
  [NotNull]
  public static Exception FromRd([NotNull] this RdException rdException)
  {
    return rdException.Type switch
    {
      RdExceptionType.FileNotFound => new FileNotFoundException(rdException.Message),
      RdExceptionType.UnauthorizedAccess => new UnauthorizedAccessException(rdException.Message),
      RdExceptionType.PathTooLong => new IOException(rdException.Message),
      RdExceptionType.NotEnoughMemory => new IOException(rdException.Message),
      RdExceptionType.OutOfMemory => new IOException(rdException.Message),
      _ => throw new ArgumentOutOfRangeException()
    };
  }

  /// <summary>
  /// Copies the four known flags one at a time and drops any other bit; for example,
  /// IncludeFiles|RecurseIntoSubdirectories becomes the same two Rd flags, and an input with none
  /// of them yields RdPathSearchFlags.None.
  /// </summary>
  public static RdPathSearchFlags ToRd(this PathSearchFlags pathSearchFlags)
  {
    var resultFlags = RdPathSearchFlags.None;
    if (pathSearchFlags.HasFlag(PathSearchFlags.IncludeFiles)) resultFlags |= RdPathSearchFlags.IncludeFiles;
    if (pathSearchFlags.HasFlag(PathSearchFlags.IncludeDirectories)) resultFlags |= RdPathSearchFlags.IncludeDirectories;
    if (pathSearchFlags.HasFlag(PathSearchFlags.RecurseIntoSubdirectories)) resultFlags |= RdPathSearchFlags.RecurseIntoSubdirectories;
    if (pathSearchFlags.HasFlag(PathSearchFlags.SkipProbablyInvalidPaths)) resultFlags |= RdPathSearchFlags.SkipProbablyInvalidPaths;
    return resultFlags;
  }

  /// <summary>
  /// Builds flags from the four booleans: a symlinked directory gives Directory|ReparsePoint and a
  /// read-only hidden file gives ReadOnly|Hidden.
  /// </summary>
  public static FileAttributes ToFileAttributes(this RdFileSystemEntryInfo systemEntryInfo)
  {
    FileAttributes result = 0;
    if (systemEntryInfo.IsHidden) result |= FileAttributes.Hidden;
    if (systemEntryInfo.IsReadonly) result |= FileAttributes.ReadOnly;
    if (systemEntryInfo.IsDirectory) result |= FileAttributes.Directory;
    if (systemEntryInfo.IsSymlink) result |= FileAttributes.ReparsePoint;
    // Normal replaces the result only when no other flag was set, because Normal is meant to stand
    // alone; a plain file therefore gives exactly Normal rather than 0.
    if (!systemEntryInfo.IsDirectory && !systemEntryInfo.IsHidden && !systemEntryInfo.IsReadonly && !systemEntryInfo.IsSymlink) result = FileAttributes.Normal;
    return result;
  }

  /// <summary>
  /// Passes the times in modified, access, creation order, and attributes come from
  /// ToFileAttributes; construction fails if any of the time accessors throws.
  /// </summary>
  [NotNull]
  public static VirtualFileSystemEntryInfo ToVirtualFileSystemEntryInfo(this RdFileSystemEntryInfo systemEntryInfo, [NotNull] VirtualFileSystemPath path)
  {
    return new VirtualFileSystemEntryInfo(
      path,
      systemEntryInfo.ToFileAttributes(),
      systemEntryInfo.LastModifiedTimeOrThrow(),
      systemEntryInfo.LastAccessTimeOrThrow(),
      systemEntryInfo.CreationTimeOrThrow(),
      systemEntryInfo.Length);
  }
  
  /// <summary>
  /// Tests each .NET bit and sets the Rd flag of the same name, so only these sixteen bits cross
  /// over and any other bit is dropped; an input of 0 yields 0. For example, ReadOnly|Archive
  /// becomes RdFileAttributesFromBackend.ReadOnly|Archive.
  /// </summary>
  public static RdFileAttributesFromBackend ToRd(this FileAttributes attributes)
  {
    RdFileAttributesFromBackend result = 0;
    if ((attributes & FileAttributes.ReadOnly) != 0) result |= RdFileAttributesFromBackend.ReadOnly;
    if ((attributes & FileAttributes.Hidden) != 0) result |= RdFileAttributesFromBackend.Hidden;
    if ((attributes & FileAttributes.System) != 0) result |= RdFileAttributesFromBackend.System;
    if ((attributes & FileAttributes.Directory) != 0) result |= RdFileAttributesFromBackend.Directory;
    if ((attributes & FileAttributes.Archive) != 0) result |= RdFileAttributesFromBackend.Archive;
    if ((attributes & FileAttributes.Device) != 0) result |= RdFileAttributesFromBackend.Device;
    if ((attributes & FileAttributes.Normal) != 0) result |= RdFileAttributesFromBackend.Normal;
    if ((attributes & FileAttributes.Temporary) != 0) result |= RdFileAttributesFromBackend.Temporary;
    if ((attributes & FileAttributes.SparseFile) != 0) result |= RdFileAttributesFromBackend.SparseFile;
    if ((attributes & FileAttributes.ReparsePoint) != 0) result |= RdFileAttributesFromBackend.ReparsePoint;
    if ((attributes & FileAttributes.Compressed) != 0) result |= RdFileAttributesFromBackend.Compressed;
    if ((attributes & FileAttributes.Offline) != 0) result |= RdFileAttributesFromBackend.Offline;
    if ((attributes & FileAttributes.NotContentIndexed) != 0) result |= RdFileAttributesFromBackend.NotContentIndexed;
    if ((attributes & FileAttributes.Encrypted) != 0) result |= RdFileAttributesFromBackend.Encrypted;
    if ((attributes & FileAttributes.IntegrityStream) != 0) result |= RdFileAttributesFromBackend.IntegrityStream;
    if ((attributes & FileAttributes.NoScrubData) != 0) result |= RdFileAttributesFromBackend.NoScrubData;
    return result;
  }
  
  public static VirtualDirectoryEntryData FromRd([NotNull]this RdDirectoryEntryData rdDirectoryEntryData)
  {
    // Wrapping the raw attributes in an entry-info object lets the time and attribute translators
    // used for single entries serve directory listings too.
    var info = new RdFileSystemEntryInfo(rdDirectoryEntryData.Attributes);
    var parentPath = rdDirectoryEntryData.RootPath.FromRd();
    // The entry keeps its root and its path relative to that root separately rather than one
    // combined absolute path.
    var relativePath = RelativePath.Parse(rdDirectoryEntryData.RelativePath);
    // If Length is negative, Convert.ToUInt64 throws OverflowException here, so such an entry
    // aborts the translation.
    return new VirtualDirectoryEntryData(
      parentPath,
      relativePath,
      info.LastModifiedTimeOrThrow(),
      info.CreationTimeOrThrow(),
      info.LastAccessTimeOrThrow(),
      Convert.ToUInt64(info.Length),
      info.ToFileAttributes()
      );
  }

  /// <summary>
  /// A one-to-one mapping in which Unknown is a valid result, not an error; only values outside the
  /// four listed throw.
  /// </summary>
  public static HabitatDetector.JetPlatform FromRd(this RdJetPlatform rdPlatform)
  {
    return rdPlatform switch
    {
      RdJetPlatform.Unknown => HabitatDetector.JetPlatform.Unknown,
      RdJetPlatform.Windows => HabitatDetector.JetPlatform.Windows,
      RdJetPlatform.Linux => HabitatDetector.JetPlatform.Linux,
      RdJetPlatform.MacOsX => HabitatDetector.JetPlatform.MacOsX,
      _ => throw new ArgumentOutOfRangeException(nameof(rdPlatform), rdPlatform, null)
    };
  }
  
  public static FileSystemEvent ToFileSystemEvent([NotNull] this RdPathChange change, [NotNull]JetFileSystemWatcher watcher)
  {
    // Events carry paths relative to the watcher's directory, not absolute ones; for example, a
    // watcher on /work reporting /work/src/a.cs yields src/a.cs.
    var relativePath = change.Path.FromRd().MakeRelativeTo(watcher.Directory);
    // Only created, deleted and changed are recognized; any other change type throws instead of
    // producing an event.
    var fsEvent = change.ChangeType switch
    {
      RdFileChangeType.Created => FileSystemEvent.CreateFileCreatedEvent(watcher, relativePath.FullPath),
      RdFileChangeType.Deleted => FileSystemEvent.CreateFileRemovedEvent(watcher, relativePath.FullPath),
      RdFileChangeType.Changed => FileSystemEvent.CreateFileChangedEvent(watcher, relativePath.FullPath),
      _ => throw new ArgumentOutOfRangeException(nameof(change.ChangeType), change.ChangeType, "Unknown change type")
    };
    return fsEvent;
  }

  /// <summary>
  /// UserProfile is the only folder with a remote counterpart. Every other listed folder, and any
  /// value added to the enum later, falls to null, so callers must handle null for all folders
  /// except UserProfile.
  /// </summary>
  public static RdSpecialFolder? ToRd(this Environment.SpecialFolder specialFolder)
  {
    return specialFolder switch
    {
      Environment.SpecialFolder.Desktop => null,
      Environment.SpecialFolder.Programs => null,
      Environment.SpecialFolder.MyDocuments => null,
      Environment.SpecialFolder.Favorites => null,
      Environment.SpecialFolder.Startup => null,
      Environment.SpecialFolder.Recent => null,
      Environment.SpecialFolder.SendTo =>  null,
      Environment.SpecialFolder.StartMenu => null,
      Environment.SpecialFolder.MyMusic => null,
      Environment.SpecialFolder.MyVideos => null,
      Environment.SpecialFolder.DesktopDirectory => null,
      Environment.SpecialFolder.MyComputer => null,
      Environment.SpecialFolder.NetworkShortcuts => null,
      Environment.SpecialFolder.Fonts => null,
      Environment.SpecialFolder.Templates => null,
      Environment.SpecialFolder.CommonStartMenu => null,
      Environment.SpecialFolder.CommonPrograms => null,
      Environment.SpecialFolder.CommonStartup => null,
      Environment.SpecialFolder.CommonDesktopDirectory => null,
      Environment.SpecialFolder.ApplicationData => null,
      Environment.SpecialFolder.PrinterShortcuts => null,
      Environment.SpecialFolder.LocalApplicationData => null,
      Environment.SpecialFolder.InternetCache => null,
      Environment.SpecialFolder.Cookies => null,
      Environment.SpecialFolder.History => null,
      Environment.SpecialFolder.CommonApplicationData => null,
      Environment.SpecialFolder.Windows => null,
      Environment.SpecialFolder.System => null,
      Environment.SpecialFolder.ProgramFiles => null,
      Environment.SpecialFolder.MyPictures => null,
      Environment.SpecialFolder.UserProfile => RdSpecialFolder.UserProfile,
      Environment.SpecialFolder.CommonProgramFiles => null,
      Environment.SpecialFolder.CommonTemplates => null,
      Environment.SpecialFolder.CommonDocuments => null,
      Environment.SpecialFolder.CommonAdminTools => null,
      Environment.SpecialFolder.AdminTools => null,
      Environment.SpecialFolder.CommonMusic => null,
      Environment.SpecialFolder.CommonPictures => null,
      Environment.SpecialFolder.CommonVideos => null,
      Environment.SpecialFolder.Resources => null,
      Environment.SpecialFolder.LocalizedResources => null,
      Environment.SpecialFolder.CommonOemLinks => null,
      Environment.SpecialFolder.CDBurning => null,
      Environment.SpecialFolder.ProgramFilesX86 => null,
      _ => null
      };
  }
}
