using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// Lists the Android archives that the archiver wrote: one folder per day under the archives' root,
  /// one folder with an archive.xml per archive.
  /// </summary>
  [ShellComponent]
  public class AndroidProjectArchiveLoader : IProjectArchiveLoader
  {
    public static readonly FileSystemPath ArchivesRoot =
      FileSystemPath.TryParse(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FileSystemPathInternStrategy.Intern)
      / "Xamarin" / "Mono for Android" / "Archives";

    public IEnumerable<IProjectArchive> LoadArchives()
    {
      if (ArchivesRoot.IsEmpty || !ArchivesRoot.ExistsDirectory)
        return EmptyList<IProjectArchive>.Enumerable;

      var archives = new List<IProjectArchive>();
      foreach (var day in ArchivesRoot.GetChildDirectories("*", PathSearchFlags.None, FileSystemPathInternStrategy.Intern))
      foreach (var folder in day.GetChildDirectories("*", PathSearchFlags.None, FileSystemPathInternStrategy.Intern))
        if ((folder / "archive.xml").ExistsFile)
          archives.Add(new AndroidProjectArchive(folder));
      return archives;
    }
  }
}
