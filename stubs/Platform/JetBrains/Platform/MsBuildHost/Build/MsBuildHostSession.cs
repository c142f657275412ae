// Stand-in for the vendor platform's session of its MSBuild host in which a build evaluates a
// project's properties: the .NET SDK's MSBuild runs a project's target (`dotnet msbuild -t:`) and
// answers properties' values after it (`-getProperty:`), in a process of its own, with the properties
// that a build of the project passes (those of the solution's custom properties providers). The
// properties of a project are evaluated by the solution's custom evaluator of its framework where one
// applies, else plainly.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost.Build
{
  [SolutionComponent]
  public class MsBuildHostSession : IMsBuildSession
  {
    private readonly ILogger myLogger;
    private readonly MsBuildHostBuildRunner myRunner;
    private readonly Lazy<ProjectIdFactory> myProjectIds;
    private readonly IEnumerable<IPropertiesCustomEvaluator> myEvaluators;

    public MsBuildHostSession(ILogger logger, MsBuildHostBuildRunner runner, Lazy<ProjectIdFactory> projectIds, IEnumerable<IPropertiesCustomEvaluator> evaluators)
    {
      myLogger = logger;
      myRunner = runner;
      myProjectIds = projectIds;
      myEvaluators = evaluators;
    }

    /// <summary>The values of the project's properties as a build of it evaluates them; null where its evaluator gave none.</summary>
    public IReadOnlyDictionary<string, string> EvaluateProperties(IProject project, IReadOnlyCollection<string> properties)
    {
      var projectId = myProjectIds.Value.GetOrCreateId(project);
      var propertiesToEvaluate = new[] { new ProjectPropertiesToEvaluate(project.ProjectFileLocation.FullPath, properties) };
      var inputProperties = MsBuildProperties.Create(myRunner.GetBuildProperties(project), null);
      var evaluator = myEvaluators.FirstOrDefault(e => project.TargetFrameworkIds.Any(e.IsApplicable));
      var result = evaluator != null
        ? evaluator.Evaluate(project, projectId, this, propertiesToEvaluate, inputProperties)
        : EvaluatePropertiesSync(projectId, project.ProjectFileLocation, propertiesToEvaluate, inputProperties, null);
      return result?.Properties.GetValueOrDefault(project.ProjectFileLocation.FullPath);
    }

    public RdCustomTargetResult ExecuteCustomTargetSync(string targetName, RdProjectId projectId, VirtualFileSystemPath projectFile,
      MsBuildProperties properties, IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate)
    {
      var (exitCode, output) = Run(projectFile.FullPath, properties, new[] { "-t:" + targetName });
      return new RdCustomTargetResult(exitCode == 0, exitCode == 0 ? null : output);
    }

    public RdEvaluatePropertiesResult EvaluatePropertiesSync(RdProjectId projectId, VirtualFileSystemPath projectFile,
      IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate, MsBuildProperties properties, string targetName)
    {
      var values = new Dictionary<string, IReadOnlyDictionary<string, string>>();
      foreach (var toEvaluate in propertiesToEvaluate)
      {
        var names = toEvaluate.Properties.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        var arguments = names.Select(p => "-getProperty:" + p).Concat(targetName == null ? Array.Empty<string>() : new[] { "-t:" + targetName });
        var (exitCode, output) = Run(toEvaluate.ProjectFilePath, properties, arguments);
        if (exitCode != 0)
        {
          myLogger.Warn($"MSBuild could not evaluate {toEvaluate.ProjectFilePath}: {output}");
          return null;
        }
        // MSBuild answers one property by its value alone, several as JSON.
        var projectValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (names.Count == 1)
          projectValues[names[0]] = output.Trim();
        else if (names.Count > 1)
          foreach (var property in JsonDocument.Parse(output).RootElement.GetProperty("Properties").EnumerateObject())
            projectValues[property.Name] = property.Value.GetString();
        values[toEvaluate.ProjectFilePath] = projectValues;
      }
      return new RdEvaluatePropertiesResult(values);
    }

    private static (int exitCode, string output) Run(string projectFile, MsBuildProperties properties, IEnumerable<string> arguments)
    {
      var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
      var passed = new Dictionary<string, string>();
      if (properties != null) MsBuildHostBuildRunner.Add(passed, properties);
      foreach (var argument in new[] { "msbuild", projectFile, "-nologo" }.Concat(arguments).Concat(passed.Select(p => $"-p:{p.Key}=\"{p.Value}\"")))
        start.ArgumentList.Add(argument);
      start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
      using var process = Process.Start(start)!;
      var errors = process.StandardError.ReadToEndAsync();
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      return (process.ExitCode, process.ExitCode == 0 ? output : (output + errors.Result).Trim());
    }
  }
}
