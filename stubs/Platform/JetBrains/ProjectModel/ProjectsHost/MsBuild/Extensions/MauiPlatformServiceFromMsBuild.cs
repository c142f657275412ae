// Stand-in for the vendor platform's MAUI platform folders' service of the MSBuild host: for each MAUI
// project that the host loads, the folders of its target platforms (Platforms/<platform> of each of
// its target frameworks' platforms, where they exist); when they change, a derived service is told.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions
{
  public abstract class MauiPlatformServiceFromMsBuild : IMsBuildProjectListener
  {
    private readonly ILogger myLogger;
    private readonly Dictionary<IProjectMark, HashSet<VirtualFileSystemPath>> myPlatformFolders = new Dictionary<IProjectMark, HashSet<VirtualFileSystemPath>>();

    protected MauiPlatformServiceFromMsBuild(ILogger logger) { myLogger = logger; }

    /// <summary>The classifier of the child projects of a MAUI project's platforms.</summary>
    protected string Classifier => "MauiPlatform";

    public void OnProjectLoaded(IProjectMark projectMark, IProjectDescriptor projectDescriptor, MsBuildProject msBuildProject)
    {
      if (msBuildProject == null || !string.Equals(msBuildProject.GetPropertyValue("UseMaui"), "true", StringComparison.OrdinalIgnoreCase)) return;
      // The frameworks of the project's parts, else those its file names.
      var frameworks = msBuildProject.TargetFrameworkIds.Count > 0 ? msBuildProject.TargetFrameworkIds
        : (msBuildProject.GetPropertyValue("TargetFrameworks") ?? msBuildProject.GetPropertyValue("TargetFramework") ?? "")
          .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId.Create).ToList();
      var folders = frameworks.Select(framework => framework.PlatformIdentifier).Where(platform => !string.IsNullOrEmpty(platform))
        .Select(platform => projectMark.Location.Parent.Combine("Platforms").Combine(platform)).Where(folder => folder.ExistsDirectory).ToHashSet();
      lock (myPlatformFolders)
      {
        if (myPlatformFolders.TryGetValue(projectMark, out var known) && known.SetEquals(folders)) return;
        myPlatformFolders[projectMark] = folders;
      }
      myLogger.Verbose($"Platform folders of {projectMark.Name}: {string.Join(", ", folders)}");
      OnPlatformFoldersChanged(projectMark, folders);
    }

    protected abstract void OnPlatformFoldersChanged(IProjectMark projectMark, HashSet<VirtualFileSystemPath> platformFolders);
  }
}
