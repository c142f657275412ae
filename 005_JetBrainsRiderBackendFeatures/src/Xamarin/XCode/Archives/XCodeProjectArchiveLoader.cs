/*
 * Finds Xcode archives on macOS. It scans two directory levels under the user's
 * Library/Developer/Xcode/Archives folder, reads each archive's Info.plist, and wraps it with its
 * folder in an XCodeProjectArchive. The root path is computed once and shared, and every call to
 * LoadArchives rescans synchronously.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.HabitatDetector;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Archives
{
  [ShellComponent]
  public class XCodeProjectArchiveLoader : IProjectArchiveLoader
  {
    public static readonly FileSystemPath ArchivesRoot;

    static XCodeProjectArchiveLoader()
    {
      // The path is built from the Personal folder. LoadArchives rejects an empty or relative
      // result before scanning.
      ArchivesRoot = FileSystemPath.TryParse(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
          FileSystemPathInternStrategy.Intern)
        / "Library" / "Developer" / "Xcode" / "Archives";
    }

    public IEnumerable<IProjectArchive> LoadArchives()
    {
      // On any platform other than macOS this returns an empty sequence without touching the file
      // system.
      if (PlatformUtil.RuntimePlatform != JetPlatform.MacOsX)
        return EmptyList<IProjectArchive>.Enumerable;

      if (ArchivesRoot.IsEmpty || !ArchivesRoot.IsAbsolute || !ArchivesRoot.ExistsDirectory)
        return EmptyList<IProjectArchive>.Enumerable;

      // Sync scan directories at ~/Library/Developer/Xcode/Archives
      var archives = new List<IProjectArchive>();
      foreach (var folder in ArchivesRoot.GetChildDirectories("*", PathSearchFlags.None,
        FileSystemPathInternStrategy.Intern))
      {
        // Archives sit two levels below the root. Only these second-level folders are checked for
        // an Info.plist.
        foreach (var subFolder in folder.GetChildDirectories("*", PathSearchFlags.None,
          FileSystemPathInternStrategy.Intern))
        {
          var infoFile = subFolder.Combine("Info.plist");
          // Folders without an Info.plist are skipped, so a partial archive does not stop the
          // scan.
          if (!infoFile.ExistsFile) continue;
          var data = PFileDocument.ReadFile(infoFile.ToVirtualFileSystemPath());
          var archive = new XCodeProjectArchive(subFolder, data);
          archives.Add(archive);
        }
      }

      return archives;
    }
  }
}
