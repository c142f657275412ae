// Stand-in for the vendor platform's BuildToolContainer: discovers the MSBuild installations of a
// build-tool environment on disk (the SDK's MSBuild.dll of each .NET toolset, Mono's MSBuild, and
// MSBuild in extra folders), with the version each file carries.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  [JetBrains.Application.ShellComponent]
  public sealed class BuildToolContainer
  {
    private static readonly BuildToolContainer ourInstance = new BuildToolContainer();

    public static BuildToolContainer GetStaticInstance(bool initialize) => ourInstance;

    public List<IBuildTool> Discover(BuildToolEnvironment environment)
    {
      var result = new List<IBuildTool>();
      foreach (var directory in environment.CustomDirectories)
      {
        Add(result, directory / "MSBuild.dll");
        Add(result, directory / "MSBuild.exe");
      }
      foreach (var toolset in environment.DotNetCoreToolsets)
        Add(result, toolset.Sdk.Directory / "MSBuild.dll");
      foreach (var monoRoot in environment.MonoRoots)
      {
        Add(result, monoRoot / "lib/mono/msbuild/Current/bin/MSBuild.dll");
        Add(result, monoRoot / "lib/mono/msbuild/15.0/bin/MSBuild.dll");
      }
      return result;
    }

    private static void Add(List<IBuildTool> result, VirtualFileSystemPath path)
    {
      if (!path.ExistsFile || result.Exists(tool => tool.ExePath == path)) return;
      var info = FileVersionInfo.GetVersionInfo(path.FileAccessPath);
      result.Add(new BuildTool(path, new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart)));
    }
  }
}
