using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android
{
  /// <summary>
  /// The manifest of an Android project: the file that its AndroidManifest property names, else the
  /// first of the places where the project templates put it that holds one; loaded, the package's
  /// name and version that it declares.
  /// </summary>
  public class AndroidManifest
  {
    private static readonly XNamespace ourAndroidNamespace = "http://schemas.android.com/apk/res/android";
    private readonly XElement myRoot;

    private AndroidManifest([NotNull] XElement root) => myRoot = root;

    [CanBeNull] public string PackageName => myRoot.Attribute("package")?.Value;
    [CanBeNull] public string VersionCode => myRoot.Attribute(ourAndroidNamespace + "versionCode")?.Value;
    [CanBeNull] public string VersionName => myRoot.Attribute(ourAndroidNamespace + "versionName")?.Value;

    /// <summary>The project's manifest, or null where the file is missing or is not a manifest.</summary>
    [CanBeNull]
    public static AndroidManifest Load([NotNull] IProject project)
    {
      var path = project.Location.Combine(GetRelativePath(project));
      if (!path.ExistsFile) return null;
      var root = XDocument.Load(path.FullPath).Root;
      return root?.Name.LocalName == "manifest" ? new AndroidManifest(root) : null;
    }

    private static readonly string[] ourDefaultLocations =
      { "Platforms/Android/AndroidManifest.xml", "Properties/AndroidManifest.xml", "AndroidManifest.xml" };

    [NotNull]
    public static RelativePath GetRelativePath([NotNull] IProject project)
    {
      var property = project.GetRequestedAndroidProjectProperty("AndroidManifest");
      if (!property.IsNullOrEmpty())
        return RelativePath.Parse(property);
      var location = ourDefaultLocations.FirstOrDefault(path => project.Location.Combine(path).ExistsFile) ?? ourDefaultLocations.Last();
      return RelativePath.Parse(location);
    }
  }
}
