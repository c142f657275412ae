// Stand-in for the vendor platform's IBuildTool: one MSBuild installation.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  public interface IBuildTool
  {
    VirtualFileSystemPath ExePath { get; }
    Version Version { get; }
    /// <summary>The variables of the environment that MSBuild runs in, which patchers of the tool add to.</summary>
    System.Collections.Generic.IDictionary<string, string> EnvironmentVariables { get; }
    /// <summary>The folder of the MSBuild program.</summary>
    VirtualFileSystemPath Directory => ExePath.Parent;
    /// <summary>Orders installations of one version: the lower, the earlier; all are equal here.</summary>
    int Priority => 0;
  }
}
