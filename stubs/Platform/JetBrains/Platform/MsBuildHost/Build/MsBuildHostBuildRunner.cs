// Stand-in for the vendor platform's build host: builds each project of a request with the .NET
// SDK (`dotnet build <project> -t:<target>`), in a process of its own as the vendor's MSBuild host
// builds out of the IDE's process, and reports the build's output, warnings and errors (MSBuild's
// canonical `file(line,col): error CODE: text` lines and the exit code) on the request. The
// solution's custom properties providers give the global properties of the build and those of each
// project (by their priority, the highest last), passed as `-p:` properties.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Extensibility;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost.Build
{
  [SolutionComponent]
  public class MsBuildHostBuildRunner : ISolutionBuilderRunner
  {
    private readonly ILogger myLogger;
    private readonly IReadOnlyList<IMsBuildCustomPropertiesProvider> myPropertiesProviders;
    private readonly IEnumerable<IBuildPropertiesProviderForNotCurrentProject> myNotCurrentProjectProviders;

    public MsBuildHostBuildRunner(ILogger logger, IEnumerable<IMsBuildCustomPropertiesProvider> propertiesProviders,
      IEnumerable<IBuildPropertiesProviderForNotCurrentProject> notCurrentProjectProviders)
    {
      myLogger = logger;
      myPropertiesProviders = propertiesProviders.OrderBy(provider => provider.Priority).ToList();
      myNotCurrentProjectProviders = notCurrentProjectProviders;
    }

    public bool IsApplicable(SolutionBuilderRequest request) => true;

    public async Task Run(SolutionBuilderRequest request)
    {
      var projects = request.Projects.Select(requestProject => requestProject.Project).ToHashSet();
      var globalProperties = GetGlobalProperties(projects);
      foreach (var requestProject in request.Projects)
      {
        if (request.Lifetime.IsNotAlive) { request.HasCancelled.Value = true; return; }
        var project = requestProject.Project;
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (var argument in new[] { "build", project.ProjectFileLocation.FullPath, "-nologo", "-t:" + request.Target.TargetName })
          start.ArgumentList.Add(argument);
        foreach (var property in GetProjectProperties(request.BuildPurpose, request.BuildWholeSolution, project, projects, globalProperties))
          start.ArgumentList.Add($"-p:{property.Key}=\"{property.Value}\"");
        foreach (var property in request.AdvancedSettings?.AdditionalMsBuildMetaProperties ?? new List<GlobalProperty>())
          start.ArgumentList.Add($"-p:{property.Name}=\"{property.Value}\"");
        start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
        myLogger.Info($"Building {project} with target {request.Target.TargetName}");
        using var process = Process.Start(start)!;
        var errors = process.StandardError.ReadToEndAsync();
        string line;
        while ((line = await process.StandardOutput.ReadLineAsync()) != null)
          Report(request, requestProject, line);
        foreach (var errorLine in (await errors).Split('\n', StringSplitOptions.RemoveEmptyEntries))
          Report(request, requestProject, errorLine.TrimEnd('\r'));
        await process.WaitForExitAsync();
        if (process.ExitCode != 0)
        {
          requestProject.HasErrors.Value = true;
          request.HasErrors.Value = true;
        }
      }
    }

    /// <summary>The properties that a build of the project alone passes to it.</summary>
    public Dictionary<string, string> GetBuildProperties(IProject project) =>
      GetProjectProperties(BuildPurpose.Build, false, project, new HashSet<IProject> { project }, GetGlobalProperties(new HashSet<IProject> { project }));

    private Dictionary<string, string> GetGlobalProperties(IReadOnlySet<IProject> projects)
    {
      var globalProperties = new Dictionary<string, string>();
      foreach (var provider in myPropertiesProviders)
        AddAll(globalProperties, provider.GetGlobalProperties(projects.SelectMany(p => p.TargetFrameworkIds).Distinct().ToList()) ?? provider.GetGlobalProperties());
      return globalProperties;
    }

    private Dictionary<string, string> GetProjectProperties(BuildPurpose buildPurpose, bool buildWholeSolution, IProject project, IReadOnlySet<IProject> projects,
      IReadOnlyDictionary<string, string> globalProperties)
    {
      var properties = new Dictionary<string, string>(globalProperties);
      var wasSet = false;
      foreach (var provider in myPropertiesProviders)
      {
        var projectProperties = provider.TryGetProjectProperties(project, properties, null, buildPurpose, false, buildWholeSolution);
        wasSet |= projectProperties != null;
        if (projectProperties != null) Add(properties, projectProperties);
        AddAll(properties, provider.GetProjectProperties(project, properties, false));
      }
      if (!wasSet)
        foreach (var provider in myNotCurrentProjectProviders)
          if (provider.TryGetProjectProperties(project, projects, properties, null, false) is { } notCurrentProperties)
            Add(properties, notCurrentProperties);
      return properties;
    }

    // The global properties, and those of the framework that the build sets, where it sets one.
    internal static void Add(Dictionary<string, string> properties, MsBuildProperties added)
    {
      AddAll(properties, added.GlobalProperties);
      if (properties.TryGetValue("TargetFramework", out var targetFramework))
        foreach (var perTargetFramework in added.PerTargetFramework?.Properties ?? new Dictionary<JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId, IReadOnlyDictionary<string, string>>())
          if (perTargetFramework.Key.GetMsBuildTargetFrameworkText() == targetFramework)
            AddAll(properties, perTargetFramework.Value);
    }

    private static void AddAll(Dictionary<string, string> properties, IReadOnlyDictionary<string, string> added)
    {
      foreach (var property in added ?? new Dictionary<string, string>())
        properties[property.Key] = property.Value;
    }

    private static void Report(SolutionBuilderRequest request, SolutionBuilderRequestProject requestProject, string line)
    {
      var kind = line.Contains(": error ", StringComparison.Ordinal) ? OutputKind.Error
        : line.Contains(": warning ", StringComparison.Ordinal) ? OutputKind.Warning
        : OutputKind.Information;
      if (kind == OutputKind.Error)
      {
        requestProject.HasErrors.Value = true;
        request.HasErrors.Value = true;
        requestProject.BuildErrorSignal.Fire(new JetBrains.Platform.BuildEvents.BuildEventReference(line, requestProject.Project));
      }
      if (kind == OutputKind.Warning) request.HasWarnings.Value = true;
      request.AddOutputBuildMessage(kind, line, requestProject.Project);
    }
  }
}
