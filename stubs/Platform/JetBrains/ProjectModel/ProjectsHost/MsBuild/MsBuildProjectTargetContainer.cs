// Stand-in for the vendor platform's MsBuildProjectTargetContainer: the targets of each MSBuild
// project, those its file and its imports define, as the .NET SDK's MSBuild lists them
// (`dotnet msbuild -targets`), read once a project.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [SolutionComponent]
  public class MsBuildProjectTargetContainer
  {
    private static readonly Dictionary<string, HashSet<string>> ourTargets = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);

    public bool HasTarget(IProjectMark projectMark, string targetName) => GetTargets(projectMark).Contains(targetName);

    /// <summary>The names of the targets that the project's file and imports define (none where MSBuild cannot read it).</summary>
    public static ISet<string> GetTargets(IProjectMark projectMark)
    {
      var path = projectMark.Location.FullPath;
      lock (ourTargets)
        if (ourTargets.TryGetValue(path, out var known)) return known;

      var targets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      if (projectMark.Location.ExistsFile)
      {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (var argument in new[] { "msbuild", path, "-nologo", "-targets" }) start.ArgumentList.Add(argument);
        start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
        using var process = Process.Start(start)!;
        process.StandardError.ReadToEndAsync();
        var lines = process.StandardOutput.ReadToEnd().Split('\n');
        process.WaitForExit();
        // Each target stands alone on its line.
        if (process.ExitCode == 0)
          targets.UnionWith(lines.Select(line => line.Trim()).Where(line => line.Length > 0 && !line.Contains(' ')));
      }
      lock (ourTargets) ourTargets[path] = targets;
      return targets;
    }
  }
}
