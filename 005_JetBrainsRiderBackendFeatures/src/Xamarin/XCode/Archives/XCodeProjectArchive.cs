/*
 * Reads the metadata of an archived Apple app bundle from its root folder and its parsed
 * property-list document, both supplied at construction. Platform detection checks the folder
 * layout first and only then a plist key; the icons and the platform name are both derived from
 * that result. String values that are missing come back as empty strings, a missing or unparseable
 * project GUID becomes Guid.Empty, and a missing creation date falls back to the root folder's
 * file creation time.
 */
using System;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Archives
{
  public class XCodeProjectArchive : IProjectArchive
  {
    /// <summary>
    /// Source of every metadata value except the macOS folder check and the creation-date fallback,
    /// which read the file system under Root.
    /// </summary>
    private readonly PFileDocument myInfoPList;

    public XCodeProjectArchive(FileSystemPath root, PFileDocument infoPList)
    {
      Root = root;
      myInfoPList = infoPList;
    }

    public string Name => myInfoPList.GetString("Name") ?? string.Empty;
    public ApplePlatformType PlatformType
    {
      get
      {
        // A Contents/MacOS directory under the root wins over the plist, so such a bundle is macOS
        // even if its plist names another platform.
        var macOs = (Root / "Contents" / "MacOS").ExistsDirectory;
        if (macOs)
          return ApplePlatformType.MacOS;

        if (myInfoPList.GetString("DTPlatformName") == "appletvos")
          return ApplePlatformType.tvOS;

        // Any other platform name, or none at all, is treated as iOS.
        return ApplePlatformType.iOS;
      }
    }
    public string Platform => PlatformType.ToString();
    /// <summary>
    /// tvOS and iOS bundles share the iOS archive icons, and only macOS gets the Apple icon; the
    /// same split applies to the large icon.
    /// </summary>
    public IconId SmallPackageIcon => PlatformType == ApplePlatformType.MacOS ? XamarinThemedIcons.XamarinApple.Id : XamarinThemedIcons.XamarinArchiveIos.Id;
    public IconId LargePackageIcon => PlatformType == ApplePlatformType.MacOS ? XamarinThemedIcons.XamarinApple.Id : XamarinThemedIcons.XamarinArchiveIos64.Id;
    public string Extension => "app";
    public Guid ProjectGuid
    {
      get
      {
        var id = myInfoPList.GetString("ProjectGuid");
        // Both a missing key and text that is not a GUID, such as "abc", end up as Guid.Empty.
        if (id != null && Guid.TryParse(id, out var guid))
          return guid;
        return Guid.Empty;
      }
    }
    /// <summary>
    /// When the ApplicationProperties dictionary is absent, the null-conditional call
    /// short-circuits and the property yields an empty string, and Version works the same way.
    /// </summary>
    public string ProjectId => myInfoPList.GetDictionary("ApplicationProperties")?.GetString("CFBundleIdentifier") ?? string.Empty;
    public string Version => myInfoPList.GetDictionary("ApplicationProperties")?.GetString("CFBundleVersion") ?? string.Empty;
    public string SolutionName => myInfoPList.GetString("SolutionName") ?? string.Empty;
    public FileSystemPath SolutionPath => FileSystemPath.TryParse(myInfoPList.GetString("SolutionPath"));
    public string Comment => myInfoPList.GetString("Comment") ?? string.Empty;
    public DateTime CreationDate => myInfoPList.GetDate("CreationDate") ?? Root.FileCreationTimeUtc;

    public FileSystemPath Root { get; }
  }
}
