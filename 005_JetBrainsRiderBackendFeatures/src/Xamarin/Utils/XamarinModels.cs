/*
 * Converts an Android launchable activity into the RD model object, passing its name and
 * main-activity flag unchanged.
 */
using JetBrains.Rider.Backend.Features.Xamarin.Android;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Xamarin.Utils
{
  public static class XamarinModels
  {
    public static LaunchableActivityModel ToModel(this AndroidLaunchableActivity launchableActivity)
    {
      return new LaunchableActivityModel(launchableActivity.Name, launchableActivity.IsMain);
    }
  }
}
