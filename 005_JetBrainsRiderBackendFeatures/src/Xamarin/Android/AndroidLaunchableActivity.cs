/*
 * Immutable value that pairs an Android activity name with a flag marking whether it is the main
 * activity.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.Android
{
  public readonly struct AndroidLaunchableActivity
  {
    public string Name { get; }
    public bool IsMain { get; }

    public AndroidLaunchableActivity(string name, bool isMain)
    {
      Name = name;
      IsMain = isMain;
    }
  }
}
