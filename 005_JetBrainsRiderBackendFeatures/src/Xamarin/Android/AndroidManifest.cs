using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android
{
  /// <summary>
  /// The manifest of an Android project: the file that its AndroidManifest property names, else the
  /// first of the places where the project templates put it that holds one.
  /// </summary>
  public class AndroidManifest
  {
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
