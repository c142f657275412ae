// Stand-in for the vendor platform's MSBuild installation found on disk.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  /// <summary>
  /// An MSBuild installation by program path and version, with environment variables that start
  /// empty.
  /// </summary>
  public sealed class BuildTool : IBuildTool
  {
    public BuildTool(VirtualFileSystemPath exePath, Version version)
    {
      ExePath = exePath;
      Version = version;
    }

    public VirtualFileSystemPath ExePath { get; }
    public System.Collections.Generic.IDictionary<string, string> EnvironmentVariables { get; } = new System.Collections.Generic.Dictionary<string, string>();
    public Version Version { get; }
    public override string ToString() => $"MSBuild {Version} at {ExePath}";
  }
}
