/*
 * Target Apple platform, numbered 0 to 3 in declared order.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.Mac
{
  public enum ApplePlatformType
  {
    iOS, tvOS, watchOS, MacOS
  }
}
