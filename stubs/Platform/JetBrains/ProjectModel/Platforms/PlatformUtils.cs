// Stand-in for the vendor platform's PlatformUtils: finds the reference-assembly folders of a
// framework root (`<root>/<framework identifier>/v<version>`, such as `.NETFramework/v4.8`).
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Frameworks;

namespace JetBrains.ProjectModel.Platforms
{
  public static class PlatformUtils
  {
    /// <summary>The folder of installed programs (where the system has one; else the file system's root).</summary>
    public static VirtualFileSystemPath GetProgramFiles(InteractionContext context)
    {
      var folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      return VirtualFileSystemPath.Parse(string.IsNullOrEmpty(folder) ? Path.GetPathRoot(Environment.CurrentDirectory) : folder, context);
    }

    public static void FindPlatformsInDirectory(VirtualFileSystemPath root, List<CompilePlatform> result)
    {
      if (root.IsEmpty || !Directory.Exists(root.FileAccessPath)) return;
      foreach (var identifierFolder in Directory.GetDirectories(root.FileAccessPath))
      foreach (var versionFolder in Directory.GetDirectories(identifierFolder, "v*"))
      {
        if (!Version.TryParse(Path.GetFileName(versionFolder).Substring(1), out var version)) continue;
        var framework = new NuGetFramework(Path.GetFileName(identifierFolder), version);
        result.Add(new CompilePlatform(new TargetFrameworkId(framework.DotNetFrameworkName), VirtualFileSystemPath.Parse(versionFolder, root.InteractionContext)));
      }
    }
  }
}
