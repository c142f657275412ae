/*
 * Origin of a detected SDK, one of two kinds.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin.Detect
{
  public enum XamarinSdkType
  {
    VisualStudio,
    JetBrains
  }
}
