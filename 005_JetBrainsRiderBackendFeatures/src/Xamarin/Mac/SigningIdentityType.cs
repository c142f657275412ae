/*
 * Kind of code signing identity: Development or Distribution.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.Mac
{
  public enum SigningIdentityType
  {
    Development, Distribution
  }
}
