// Stand-in for the vendor platform's base of one MSBuild installation: its version, program and folder,
// and whether it is launched by the .NET host.
using System;
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  public abstract class BuildToolBase : IBuildTool
  {
    protected BuildToolBase(Version2 version, VirtualFileSystemPath exePath, VirtualFileSystemPath directory)
    {
      Version = new Version((int)version.Major, (int)version.Minor);
      ExePath = exePath;
      Directory = directory;
    }

    public VirtualFileSystemPath ExePath { get; }
    public VirtualFileSystemPath Directory { get; }
    public Version Version { get; }
    public IDictionary<string, string> EnvironmentVariables { get; } = new Dictionary<string, string>();
    public abstract int Priority { get; }
    public abstract bool UseDotNetCoreForLaunch { get; }
  }
}
