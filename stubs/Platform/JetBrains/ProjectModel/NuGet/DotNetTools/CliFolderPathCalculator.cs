// Stand-in for the vendor platform's CliFolderPathCalculator: the folders of the .NET command line
// (that of the global tools' shims, where the DOTNET_CLI_HOME variable or the user's home has it).
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  public static class CliFolderPathCalculator
  {
    public static VirtualFileSystemPath DotnetUserProfileFolderPath =>
      VirtualFileSystemPath.Parse(Environment.GetEnvironmentVariable("DOTNET_CLI_HOME") is { Length: > 0 } home ? home : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), InteractionContext.Local)
        .Combine(".dotnet");

    public static VirtualFileSystemPath ToolsShimPath => DotnetUserProfileFolderPath.Combine("tools");
  }
}
