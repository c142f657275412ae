using System;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Xamarin.Archives;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// An Android archive on disk: its folder, with the package name that the archiver wrote into its
  /// archive.xml, and the project, solution, version and date that it names.
  /// </summary>
  public sealed class AndroidProjectArchive : IProjectArchive
  {
    [CanBeNull] private readonly XElement myArchive;

    public AndroidProjectArchive([NotNull] FileSystemPath root)
    {
      Root = root;
      myArchive = XDocument.Load((root / "archive.xml").FullPath).Root;
      PackageName = Read("PackageName");
      // The folder's name ends with the package's extension and "archive", as "apkarchive".
      AndroidArchiveType = root.Name.EndsWith("aabarchive", StringComparison.OrdinalIgnoreCase) ? AndroidArchiveType.Aab : AndroidArchiveType.Apk;
    }

    [NotNull]
    private string Read([NotNull] string element) => myArchive?.Element(element)?.Value ?? string.Empty;

    public AndroidArchiveType AndroidArchiveType { get; }
    [CanBeNull] public string LastUsedKeystore => myArchive?.Element("LastUsedKeystore")?.Value;
    public string Name => Read("Name");
    public string Platform => "Android";
    public string Extension => AndroidArchiveType.ToExtension();
    public IconId SmallPackageIcon => AndroidArchiveType == AndroidArchiveType.Aab ? XamarinThemedIcons.XamarinArchiveAab.Id : XamarinThemedIcons.XamarinArchiveApk.Id;
    public IconId LargePackageIcon => AndroidArchiveType == AndroidArchiveType.Aab ? XamarinThemedIcons.XamarinArchiveAab64.Id : XamarinThemedIcons.XamarinArchiveApk64.Id;
    public string ProjectId => PackageName;
    public string SolutionName => Read("SolutionName");
    public FileSystemPath SolutionPath => FileSystemPath.TryParse(Read("SolutionPath"));
    public string Comment => Read("Status");
    public string Version => Read("PackageVersionName");
    // The archiver writes the date as UTC ticks.
    public DateTime CreationDate => long.TryParse(Read("CreationDate"), out var ticks) ? new DateTime(ticks, DateTimeKind.Utc).ToLocalTime() : Root.FileCreationTimeUtc;
    public Guid ProjectGuid => Guid.TryParse(Read("ProjectID"), out var guid) ? guid : Guid.Empty;

    [NotNull] public FileSystemPath Root { get; }
    [NotNull] public string PackageName { get; }
  }
}
