/*
 * Maps a project's Xamarin target to an ApplePlatformType value, or null when it is none of the
 * four Apple targets.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac
{
  public static class ApplePlatformTypeEx
  {
    public static ApplePlatformType? GetApplePlatformType([NotNull] this IProject project)
    {
      // Checks run iOS, tvOS, watchOS, then Mac, and the first match wins.
      if (project.IsXamarinIOS())
        return ApplePlatformType.iOS;
      if (project.IsXamarinTVOS())
        return ApplePlatformType.tvOS;
      if (project.IsXamarinWatchOS())
        return ApplePlatformType.watchOS;
      if (project.IsXamarinMac())
        return ApplePlatformType.MacOS;
      return null;
    }
  }
}
