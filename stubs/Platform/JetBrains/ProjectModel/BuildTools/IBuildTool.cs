// Stand-in for the vendor platform's IBuildTool: one MSBuild installation.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  public interface IBuildTool
  {
    VirtualFileSystemPath ExePath { get; }
    Version Version { get; }
  }
}
