// Stand-in for the vendor platform's MsBuildTool: an MSBuild of the .NET Framework kind (not the
// .NET SDK's).
using System;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.ProjectModel.MSBuild.BuildTools
{
  public sealed class MsBuildTool : IBuildTool
  {
    public MsBuildTool(VirtualFileSystemPath exePath, Version version)
    {
      ExePath = exePath;
      Version = version;
    }

    public VirtualFileSystemPath ExePath { get; }
    public System.Collections.Generic.IDictionary<string, string> EnvironmentVariables { get; } = new System.Collections.Generic.Dictionary<string, string>();
    public Version Version { get; }
  }
}
