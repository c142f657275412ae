// Stand-in for the vendor platform's solution toolset: the solution builds with the MSBuild of the
// newest .NET SDK beside the runtime that runs the backend, if there is one.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class SolutionToolset : ISolutionToolset
  {
    public IBuildTool GetBuildTool()
    {
      // The runtime lives in <dotnet>/shared/Microsoft.NETCore.App/<version>.
      var sdks = new DirectoryInfo(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "..", "..", "..", "sdk"));
      if (!sdks.Exists) return null;
      var newest = sdks.GetDirectories().Where(d => File.Exists(Path.Combine(d.FullName, "MSBuild.dll")))
        .Select(d => (folder: d, version: Version.TryParse(d.Name.Split('-')[0], out var v) ? v : null))
        .Where(s => s.version != null).OrderBy(s => s.version).LastOrDefault();
      return newest.folder == null ? null
        : new BuildTool(VirtualFileSystemPath.Parse(Path.Combine(newest.folder.FullName, "MSBuild.dll"), InteractionContext.Local), newest.version);
    }
  }
}
