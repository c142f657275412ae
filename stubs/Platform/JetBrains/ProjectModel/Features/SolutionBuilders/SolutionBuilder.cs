// Stand-in for the vendor platform's solution builder: it builds each requested project in turn
// with `dotnet build`, passes on the lines that the build writes (those on its error stream as
// errors), and marks the request as failed where a build fails.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  [SolutionComponent]
  public class SolutionBuilder : ISolutionBuilder
  {
    private readonly ILogger myLogger;

    public SolutionBuilder(ILogger logger) { myLogger = logger; }

    public void StartBuildAndGetResult(SolutionBuilderRequest request, Action<SolutionBuilderRequest> started)
    {
      started(request);
      Task.Run(() =>
      {
        foreach (var mark in request.BuildOnlyProjectMarks ?? Array.Empty<ProjectsHost.IProjectMark>())
        {
          try
          {
            var start = new ProcessStartInfo("dotnet", new[] { request.BuildMode == BuildMode.REBUILD ? "build" : request.BuildMode == BuildMode.CLEAN ? "clean" : "build", mark.Location.FullPath })
              { RedirectStandardOutput = true, RedirectStandardError = true };
            if (request.BuildMode == BuildMode.REBUILD) start.ArgumentList.Add("--no-incremental");
            using var process = Process.Start(start)!;
            process.OutputDataReceived += (_, e) => { if (e.Data != null) request.OutputEvent?.Invoke(e.Data, false); };
            process.ErrorDataReceived += (_, e) => { if (e.Data != null) request.OutputEvent?.Invoke(e.Data, true); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            process.WaitForExit();
            if (process.ExitCode != 0) request.HasErrors.Value = true;
          }
          catch (Exception e)
          {
            myLogger.Warn($"Could not build {mark}: {e.Message}");
            request.OutputEvent?.Invoke(e.Message, true);
            request.HasErrors.Value = true;
          }
        }
        request.Complete();
      });
    }
  }
}
