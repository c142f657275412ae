using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering
{
  /// <summary>
  /// Finds the Xcode bundles of this machine: the one that xcode-select points at (the system's) and
  /// those in the Applications folder, each with the version its version.plist names.
  /// </summary>
  public static class XCodeDiscoverUtil
  {
    private static readonly FileSystemPath ourApplications = FileSystemPath.Parse("/Applications");
    private static readonly FileSystemPath ourSystemXcode = FileSystemPath.Parse("/Applications/Xcode.app");

    [NotNull]
    public static IEnumerable<XCodeInstallation> Discover()
    {
      var system = DiscoverSystemXcode();
      var installations = new List<XCodeInstallation> { system };
      if (ourApplications.ExistsDirectory)
        installations.AddRange(ourApplications.GetChildDirectories("Xcode*.app")
          .Where(folder => !folder.Equals(system.Root))
          .Select(folder => DiscoverInFolder(folder)));
      return installations;
    }

    /// <summary>
    /// The bundle that xcode-select chose (its Developer folder is a link to it), else the default
    /// bundle; the result is invalid where neither exists.
    /// </summary>
    [NotNull]
    public static XCodeInstallation DiscoverSystemXcode()
    {
      var selected = FileSystemPath.TryParse("/var/db/xcode_select_link");
      var root = selected.ExistsDirectory && System.IO.Directory.ResolveLinkTarget(selected.FullPath, true) is { } target
        ? FileSystemPath.Parse(target.FullName).Parent.Parent
        : ourSystemXcode;
      return DiscoverInFolder(root, true);
    }

    [NotNull]
    public static XCodeInstallation DiscoverInFolder([NotNull] FileSystemPath folder, bool isSystem = false)
    {
      var versionPlist = folder / "Contents" / "version.plist";
      var document = versionPlist.ExistsFile ? PFileDocument.ReadFile(versionPlist.ToVirtualFileSystemPath()) : null;
      var version = System.Version.TryParse(document?.GetString("CFBundleShortVersionString") ?? "", out var parsed) ? parsed : null;
      return new XCodeInstallation(folder, version, document?.GetString("ProductBuildVersion"), isSystem);
    }
  }
}
