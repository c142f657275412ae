using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Detect
{
  /// <summary>
  /// Finds the Xamarin SDKs that a build tool imports: the subfolders of a `Xamarin` folder beside
  /// MSBuild (its bin folder, the MSBuild folder above it, or Mono's xbuild folder), each with a
  /// `Version` or `Version.txt` file. An SDK below a `JetBrains` folder is the vendor's own install.
  /// </summary>
  public static class XamarinSdkDetector
  {
    [NotNull]
    public static IReadOnlyCollection<XamarinSdk> DetectMachineSdks([NotNull] IReadOnlyCollection<IBuildTool> buildTools) =>
      buildTools.SelectMany(DetectBuildToolSdks)
        .GroupBy(sdk => sdk.Directory)
        .Select(group => group.First())
        .ToList();

    [NotNull]
    public static IReadOnlyCollection<XamarinSdk> DetectBuildToolSdks([NotNull] IBuildTool buildTool)
    {
      var bin = buildTool.ExePath.Parent;
      var xamarinFolders = new[] { bin / "Xamarin", bin.Parent / "Xamarin", bin.Parent.Parent / "Xamarin", bin.Parent.Parent.Parent / "xbuild" / "Xamarin" };
      var result = new List<XamarinSdk>();
      foreach (var folder in xamarinFolders.Where(f => f.ExistsDirectory).Distinct())
      {
        foreach (var directory in Directory.GetDirectories(folder.FileAccessPath))
        {
          var version = ReadVersion(directory);
          if (version == null) continue;
          var type = directory.Split('/', '\\').Contains("JetBrains") ? XamarinSdkType.JetBrains : XamarinSdkType.VisualStudio;
          result.Add(new XamarinSdk(Path.GetFileName(directory), version, VirtualFileSystemPath.Parse(directory, InteractionContext.Local), type));
        }
      }
      return result;
    }

    [CanBeNull]
    private static Version ReadVersion(string directory)
    {
      foreach (var name in new[] { "Version", "Version.txt" })
      {
        var file = Path.Combine(directory, name);
        if (File.Exists(file) && Version.TryParse(File.ReadAllText(file).Trim(), out var version))
          return version;
      }
      return null;
    }
  }
}
