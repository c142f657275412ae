// Stand-in for the vendor platform's XamlChatContextPartProvider: the mobile kind of a project and the
// mobile platform of a target framework, for the AI assistant's chat.
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.Feature.Services.Xaml.AI.Context
{
  public static class XamlChatContextPartProvider
  {
    /// <summary>"MAUI" for a .NET project of a mobile platform, "Xamarin" for an older one, null for another project.</summary>
    public static string GetMobileProjectType(IProject project)
    {
      var mobile = project.TargetFrameworkIds.Where(id => GetMobilePlatformType(id) != null).ToList();
      return mobile.Count == 0 ? null : mobile.Any(id => id.IsNetCoreApp) ? "MAUI" : "Xamarin";
    }

    /// <summary>The mobile platform of the target framework, null for another.</summary>
    public static string GetMobilePlatformType(TargetFrameworkId id) =>
      id == null ? null : id.IsXamarinAndroid ? "Android" : id.IsXamarinIOS ? "iOS" : id.IsXamarinMacCatalyst ? "MacCatalyst" : id.IsXamarinMac ? "macOS" : null;
  }
}
