using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// An Android archive on disk: its folder, with the package name that the archiver wrote into its
  /// archive.xml.
  /// </summary>
  public sealed class AndroidProjectArchive
  {
    public AndroidProjectArchive([NotNull] FileSystemPath root)
    {
      Root = root;
      var archive = XDocument.Load((root / "archive.xml").FullPath).Root;
      PackageName = archive?.Element("PackageName")?.Value ?? string.Empty;
    }

    [NotNull] public FileSystemPath Root { get; }
    [NotNull] public string PackageName { get; }
  }
}
