using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildActions;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>
  /// The files of the Xcode project folder: which project files go there, where in the app's bundle,
  /// and which files of the folder the sync reads back.
  /// </summary>
  public static class Utils
  {
    private static readonly string[] ourSourceExtensions = { "m", "mm", "c", "swift" };

    public static void EnsureExists([NotNull] VirtualFileSystemPath directory)
    {
      if (!directory.ExistsDirectory)
        Directory.CreateDirectory(directory.FullPath);
    }

    public static void Write([NotNull] VirtualFileSystemPath file, [NotNull] Action<TextWriter> write)
    {
      using var writer = new StreamWriter(file.FullPath);
      write(writer);
    }

    /// <summary>A file inside an asset catalog (a folder *.xcassets).</summary>
    public static bool IsAssetCatalogResource([NotNull] VirtualFileSystemPath location)
    {
      for (var folder = location.Parent; folder != null && !folder.IsEmpty; folder = folder.Parent)
        if (string.Equals(folder.ExtensionNoDot, "xcassets", StringComparison.OrdinalIgnoreCase))
          return true;
      return false;
    }

    /// <summary>
    /// The file's path in the app's bundle: its path in the project, without the folder of a MAUI
    /// project's platform and without the resource prefix, which the bundle's root stands for.
    /// </summary>
    [NotNull]
    public static RelativePath GetBundlePath([NotNull] IProjectFile projectFile, [NotNull] AppleProjectInfo info)
    {
      var project = projectFile.GetProject();
      var parts = projectFile.Location.MakeRelativeTo(project.Location).FullPath.Split('/').ToList();
      if (project.IsMauiProject() && parts.Count > 2 && parts[0] == "Platforms")
        parts.RemoveRange(0, 2);
      if (parts.Count > 1 && string.Equals(parts[0], info.ResourcePrefix, StringComparison.OrdinalIgnoreCase))
        parts.RemoveAt(0);
      return new RelativePath(string.Join("/", parts));
    }

    /// <summary>The files that Xcode edits: the property lists, the interface definitions and the bundle's resources and assets.</summary>
    public static bool IncludeInXCodeProject([NotNull] this IProjectFile projectFile, [NotNull] TargetFrameworkId targetFramework, [NotNull] AppleProjectInfo info)
    {
      var location = projectFile.Location;
      if (location.IsStoryboard() || location.IsXib() || IsAssetCatalogResource(location)) return true;
      if (location.Name.Equals(MaciosUtils.InfoPListFileName, StringComparison.OrdinalIgnoreCase) ||
          location.Name.Equals(MaciosUtils.EntitlementsPListFileName, StringComparison.OrdinalIgnoreCase)) return true;
      var buildAction = projectFile.Properties.GetBuildAction(targetFramework);
      return buildAction == XamarinBuildAction.BundleResource || buildAction == XamarinBuildAction.ImageAsset;
    }

    public static bool IsXCodeIgnoredFile([NotNull] this VirtualFileSystemPath file) => file.Name.StartsWith(".", StringComparison.Ordinal);

    /// <summary>Xcode's own folders (the project and workspace, the build's output) and hidden ones.</summary>
    public static bool IsXCodeIgnoredDirectory([NotNull] this VirtualFileSystemPath directory) =>
      directory.Name.StartsWith(".", StringComparison.Ordinal) || directory.ExtensionNoDot is "xcodeproj" or "xcworkspace" ||
      directory.Name is "build" or "DerivedData";

    /// <summary>A file that the app's project takes as it is: not a header or source of Objective-C types.</summary>
    public static bool IsXCodeContentFile([NotNull] this VirtualFileSystemPath file) =>
      !file.IsHeaderFile() && !ourSourceExtensions.Contains(file.ExtensionNoDot, StringComparer.OrdinalIgnoreCase);

    public static bool IsHeaderFile([NotNull] this VirtualFileSystemPath file) => NSObjectTypeInterop.IsHeaderFile(file);
  }
}
