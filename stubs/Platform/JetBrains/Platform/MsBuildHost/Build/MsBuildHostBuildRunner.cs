// Stand-in for the vendor platform's build host: builds each project of a request with the .NET
// SDK (`dotnet build <project> -t:<target>`), in a process of its own as the vendor's MSBuild host
// builds out of the IDE's process, and reports the build's output, warnings and errors (MSBuild's
// canonical `file(line,col): error CODE: text` lines and the exit code) on the request.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost.Build
{
  [SolutionComponent]
  public class MsBuildHostBuildRunner : ISolutionBuilderRunner
  {
    private readonly ILogger myLogger;

    public MsBuildHostBuildRunner(ILogger logger) { myLogger = logger; }

    public bool IsApplicable(SolutionBuilderRequest request) => true;

    public async Task Run(SolutionBuilderRequest request)
    {
      foreach (var requestProject in request.Projects)
      {
        if (request.Lifetime.IsNotAlive) { request.HasCancelled.Value = true; return; }
        var project = requestProject.Project;
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (var argument in new[] { "build", project.ProjectFileLocation.FullPath, "-nologo", "-t:" + request.Target.TargetName })
          start.ArgumentList.Add(argument);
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
