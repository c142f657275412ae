/*
 * Presents project archives: it reveals a path in the system file manager and formats an archive's
 * creation time for display.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
    public static class ProjectArchiveTools
    {
        public static void TryRevealPathInFinderOrExplorer(FileSystemPath location)
        {
            var existence = location.Exists;
            // Nothing is located for a path that does not exist.
            if (existence == FileSystemPath.Existence.Missing) return;

            // For a directory, the first child file found is located instead, so the file manager
            // opens inside the folder. A directory with no files is located as itself.
            if (location.Exists == FileSystemPath.Existence.Directory)
            {
                var child = location.GetChildFiles("*").FirstOrDefault();
                if (child != null)
                    location = child;
            }
            Shell.Instance.GetComponent<ICommonLocateFile>().LocateFile(location);
        }


        [NotNull]
        public static string GetPresentableCreationDate([NotNull] this IProjectArchive archive)
        {
            // Dates that fall on today or yesterday get a localized word, and older dates use the
            // current culture's short date pattern. For example, an archive created today at 9:30
            // shows the Today text followed by 9:30 in short time format.
            var dayText = archive.CreationDate.Date == DateTime.Today
                ? Strings.Today_Text
                : archive.CreationDate.Date == DateTime.Today.AddDays(-1)
                    ? Strings.Yesterday_Text
                    : archive.CreationDate.Date.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat
                        .ShortDatePattern).NON_LOCALIZABLE();
            return (dayText + " " + archive.CreationDate.ToShortTimeString()).NON_LOCALIZABLE();
        }
    }
}
