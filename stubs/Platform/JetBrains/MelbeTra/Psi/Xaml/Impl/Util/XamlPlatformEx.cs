// Stand-in for the vendor platform's reading of a project's XAML platforms from what its project
// file turns on (UseWPF, UseWinUI, UseMaui).
using System;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Xaml.Impl.Util
{
  public static class XamlPlatformEx
  {
    public static XamlPlatform GetAllPossiblePlatforms(this IProject project)
    {
      bool Uses(string property) => project.ProjectProperties.ActiveConfigurations.Configurations
        .Any(c => string.Equals(c.PropertiesCollection.GetReadOnlyValueSafe(property), "true", StringComparison.OrdinalIgnoreCase));
      return (Uses("UseWPF") ? XamlPlatform.WPF : XamlPlatform.None) | (Uses("UseWinUI") ? XamlPlatform.UWP : XamlPlatform.None) | (Uses("UseMaui") ? XamlPlatform.MAUI : XamlPlatform.None);
    }
  }
}
