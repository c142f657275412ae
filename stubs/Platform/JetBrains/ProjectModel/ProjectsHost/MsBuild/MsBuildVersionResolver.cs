// Stand-in for the vendor platform's MSBuild version resolver: the MSBuild host here is the SDK's
// MSBuild, whose version `dotnet msbuild -version` prints (asked once).
using System;
using System.Diagnostics;
using System.Linq;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [SolutionComponent]
  public class MsBuildVersionResolver : IMsBuildVersionResolver
  {
    private readonly Lazy<Version> myVersion = new Lazy<Version>(() =>
    {
      var start = new ProcessStartInfo("dotnet", "msbuild -version -nologo") { RedirectStandardOutput = true, UseShellExecute = false };
      start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
      using var process = Process.Start(start)!;
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      var last = output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).LastOrDefault();
      return Version.TryParse(last, out var version) ? version : new Version(0, 0);
    });

    public Version GetMsBuildVersion() => myVersion.Value;
  }
}
