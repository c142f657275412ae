/*
 * Provides XAML hot reload for WPF projects when running under Windows. It decides whether a
 * project qualifies, names the methods the debugger should hook, and lists the .xaml files to
 * snapshot. IsApplicable, CheckConfiguration and GetEntryPoint all rely on the same
 * supported-project check. CollectSnapshotSources walks the project and its referenced projects
 * for one target framework. It pairs each .xaml file with a path relative to its project or linked
 * folder, and with the name of the assembly it builds into. GetWpfEntryPoint reads project data
 * under a read lock, then inspects the built output assembly outside it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.Parts;
using JetBrains.Debugger.Host.EntryPoints;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Wpf;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.HotReload;

[ShellComponent(Instantiation.DemandAnyThread)]
public class WindowsHotReloadProvider : IXamlHotReloadProvider
{
  private readonly ILogger myLogger = Logger.GetLogger<WindowsHotReloadProvider>();

  public bool IsApplicable(IProject project, RdHotReloadSessionProvider provider)
  {
    // Only the Windows XAML session provider is handled; any other provider is rejected before the
    // project is examined.
    if (!provider.Equals(RdHotReloadSessionProvider.XamlWindows))
      return false;
    if (IsSupportedWpfProject(project))
      return true;
    return false;
  }

  public bool CheckConfiguration(IProject project, out string? message)
  {
    // The message is null on both outcomes, so an unsupported project gets no explanatory text.
    message = null;
    if (IsSupportedWpfProject(project))
      return true;
    return false;
  }

  public List<RdEntryPointInfo> GetEntryPoint(IProject project)
  {
    if (IsSupportedWpfProject(project))
      return GetWpfEntryPoint(project);
    // Unsupported projects get an empty list rather than null.
    return new List<RdEntryPointInfo>();
  }

  public List<SnapshotSource> CollectSnapshotSources(IProject project)
  {
    var result = new List<SnapshotSource>();
    // One target framework id is picked and reused for the referenced-project walk and for every
    // output assembly name, so a multi-targeted project contributes files for that framework
    // alone.
    var projectTargetFrameworkId = project.GetRandomTargetFrameworkId();
    var inOuts = project.GetThisAndReferencedProjects(projectTargetFrameworkId);
    foreach (var currentProject in inOuts)
    {
      var outputAssemblyName = currentProject.GetOutputAssemblyName(projectTargetFrameworkId);

      #region Snapshot for WPF .xaml

      foreach (var projectFile in currentProject.GetAllProjectFiles())
        if (projectFile.Location.ExtensionWithDot.Equals(".xaml", FileSystemDefinition.PathStringComparison))
        {
          // For example, C:\P\Views\Main.xaml in a project at C:\P yields Views\Main.xaml.
          var relativeLocation = currentProject.GetRelativeLocation(projectFile);
          result.Add(new SnapshotSource(
            projectFile.Location,
            relativeLocation.FullPath,
            outputAssemblyName));
        }

      #endregion

    }

    return result;
  }

  public string? GetTimeoutDiagnostic(IProject project)
  {
    // An empty, non-localizable string is returned, so no timeout diagnostic text is shown.
    return string.Empty.NON_LOCALIZABLE();
  }

  private static bool IsSupportedWpfProject(IProject project)
  {
    if (PlatformUtil.IsRunningUnderWindows && project.IsWpfProject())
      return true;
    return false;
  }

  private List<RdEntryPointInfo> GetWpfEntryPoint(IProject project)
  {
    // The two fixed framework methods always lead the list; the project's own entry point is
    // appended only when it can be read.
    var result = new List<RdEntryPointInfo>
    {
      new("System.Windows.Application", "LoadComponent", ["System.Object", "System.Uri"]),
      new("System.Windows.UIElement", "RaiseEvent", ["System.Windows.RoutedEventArgs"])
    };
    string projectName;
    TargetFrameworkId hotReloadTargetFrameworkId;
    VirtualFileSystemPath outputPath;
    // Project model reads happen under the read lock, which is released before the output assembly
    // is opened from disk.
    using (ReadLockCookie.Create())
    {
      projectName = project.Name;
      hotReloadTargetFrameworkId = project.GetHotReloadTargetFrameworkId();
      outputPath = project.GetOutputFilePath(hotReloadTargetFrameworkId);
    }

    // If extraction fails, a warning is logged and the two fixed entries are still returned.
    var entryPoint = DebuggerEntryPointUtil.GetEntryPoint(outputPath);
    if (entryPoint != null)
      result.Add(entryPoint);
    else
      myLogger.Warn(
        $"Can not extract entry point from output assembly for {projectName}:{hotReloadTargetFrameworkId} not found: {outputPath}");
    return result;
  }
}

internal static class XamlHotReloadUtils
{
  [NotNull]
  public static TargetFrameworkId GetHotReloadTargetFrameworkId([NotNull] this IProject project)
  {
    // This makes the same framework choice that CollectSnapshotSources makes directly.
    return project.GetRandomTargetFrameworkId();
  }

  [NotNull]
  public static RelativePath GetRelativeLocation(
    [NotNull] this IProject project,
    [NotNull] IProjectFile projectFile)
  {
    var projectLocation = project.Location;
    var projectFileLocation = projectFile.Location;

    // Files under the project directory get a path relative to that directory.
    if (projectLocation.IsPrefixOf(projectFileLocation))
      return projectFileLocation.MakeRelativeTo(projectLocation);
    else
    {
      // Path can be not present here as it's outside of the project
      var linkedProjectFolder = projectFile.ParentFolder;
      // For a file outside the project directory, this walks up to the nearest linked folder and
      // makes the path relative to that folder's location.
      while (linkedProjectFolder != null && !linkedProjectFolder.IsLinked)
        linkedProjectFolder = linkedProjectFolder.ParentFolder;

      if (linkedProjectFolder != null)
        return projectFileLocation.MakeRelativeTo(linkedProjectFolder.Location);
      // With no linked ancestor, the bare file name is used, e.g. "Main.xaml".
      return RelativePath.Parse(projectFile.Name);
    }
  }
}

/// <summary>
/// Location is the absolute source file, RelativePath its project-relative path, and AssemblyName
/// the output assembly that contains it.
/// </summary>
public readonly record struct SnapshotSource([NotNull] VirtualFileSystemPath Location, [NotNull] string RelativePath,
  [NotNull] string AssemblyName);
