/*
 * Android package format of an archive: Apk or Aab.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  public enum AndroidArchiveType
  {
    Apk, Aab
  }
}
