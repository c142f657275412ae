/*
 * Holds the missing Xamarin Android plugin message shared by the Android diagnostics.
 */
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Diagnostics 
{
  public static class AndroidPluginConstants 
  {
    public static readonly string MissingPluginMessage = Resources.Strings.RequiredPluginRiderXamarinAndroidSupport_Text;  
  }
}
