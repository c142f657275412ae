/*
 * Computes derived template values from the "Framework" entry of the parameters dictionary, a
 * version string such as "v4.0.30319". Two of the values parse it as a .NET Framework name with
 * NuGet's framework parser to get a short folder name or a compiler platform target. The third
 * simply strips the leading "v". A missing value or a parse failure gives null or an empty string
 * instead of an exception.
 */
#nullable disable
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Util;
using JetBrains.Util.Extension;
using NuGet.Frameworks;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions
{
  [ShellComponent]
  public class MvcWebAppFrameworkShortFolderNameParameter : IProjectTemplateAutoParameter
  {
    public string Name => "MvcWebApp_FrameworkShortFolderName";

    public string GetValue(FileSystemPath directory, Dictionary<string, string> parameters)
    {
      var version = parameters.GetValueSafe("Framework");
      if (version.IsNullOrWhitespace())
      {
        return null;
      }
      try
      {
        return NuGetFramework.ParseFrameworkName(".NETFramework,Version="+version, new DefaultFrameworkNameProvider()).GetShortFolderName(); // e.g: net40 for v4.0.30319
      }
      catch
      {
        return null;
      }
    }
  }
  [ShellComponent]
  public class MvcWebAppFrameworkVersionWithoutPrefixParameter : IProjectTemplateAutoParameter
  {
    public string Name => "MvcWebApp_FrameworkVersionWithoutPrefix";

    public string GetValue(FileSystemPath directory, Dictionary<string, string> parameters)
    {
      var version = parameters.GetValueSafe("Framework");
      // "v4.5" becomes "4.5". A missing entry stays null.
      return version?.RemoveStart("v");
    }
  }
  [ShellComponent]
  public class MvcWebAppDotNetCompilerPlatformFrameworkVersionParameter : IProjectTemplateAutoParameter
  {
    public string Name => "MvcWebApp_DotNetCompilerPlatformFrameworkVersion";

    public string GetValue(FileSystemPath directory, Dictionary<string, string> parameters)
    {
      var version = parameters.GetValueSafe("Framework");
      // A missing Framework gives an empty string here, while a parse failure below gives null.
      if (version.IsNullOrWhitespace())
      {
        return string.Empty;
      }
      try
      {
        var versionFramework = NuGetFramework.ParseFrameworkName(".NETFramework,Version=" + version,
          new DefaultFrameworkNameProvider());
        // Only the minor part is checked: v4.5 gives "net45", while v4.6.1 and v4.7.2 give
        // "net46".
        return versionFramework.Version.Minor < 6 ? "net45" : "net46";
      }
      catch
      {
        return null;
      }
    }
  }
}
