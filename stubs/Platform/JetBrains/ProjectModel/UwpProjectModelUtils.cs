// Stand-in for the vendor platform's utilities of Windows Store app projects: a project whose target
// platform is UAP, with the processor platform and target framework of its active configuration.
using System;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class UwpProjectModelUtils
  {
    public sealed class UwpPlatformKind
    {
      public UwpPlatformKind(ApplicationPlatformKind platformKind, TargetFrameworkId targetFramework)
      {
        PlatformKind = platformKind;
        TargetFramework = targetFramework;
      }

      public ApplicationPlatformKind PlatformKind { get; }
      public TargetFrameworkId TargetFramework { get; }
    }

    /// <summary>The platform of the project's first UAP configuration that names a known one, else null.</summary>
    public static UwpPlatformKind TryGetPlatformKind(IProject project)
    {
      foreach (var configuration in project.ProjectProperties.ActiveConfigurations.Configurations)
      {
        var properties = configuration.PropertiesCollection;
        if (!string.Equals(properties.GetReadOnlyValueSafe("TargetPlatformIdentifier"), "UAP", StringComparison.OrdinalIgnoreCase))
          continue;
        if (Enum.TryParse<ApplicationPlatformKind>(properties.GetReadOnlyValueSafe("Platform"), true, out var platformKind))
          return new UwpPlatformKind(platformKind, configuration.TargetFrameworkId);
      }
      return null;
    }
  }
}
