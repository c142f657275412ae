using System;
using System.ComponentModel;
using System.Diagnostics;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.WebServices.WebReferences
{
  /// <summary>
  /// Generates the client of a project's WCF web reference with the .NET WCF client tool, which
  /// keeps each reference in a folder of the project's connected services.
  /// </summary>
  public static class WebReferenceUpdater
  {
    public const string ToolName = "dotnet-svcutil";
    public const string ConnectedServicesFolder = "Connected Services";

    /// <summary>Generates the client of the reference in the folder anew, from the service's address that the folder records.</summary>
    public static void Update(Lifetime lifetime, IProjectFolder webReferenceFolder, IProgressIndicator progress)
    {
      progress.Start(1, "Updating the web reference " + webReferenceFolder.Name);
      RunTool(lifetime, webReferenceFolder.GetProject(), "--update", webReferenceFolder.Name);
      progress.Advance();
    }

    /// <summary>Generates the client of the service at the address into a new reference of the name.</summary>
    public static void Add(Lifetime lifetime, IProject project, string address, string name) =>
      RunTool(lifetime, project, address, "--outputDir", ConnectedServicesFolder + "/" + name, "--namespace", "*," + name);

    private static void RunTool(Lifetime lifetime, IProject project, params string[] arguments)
    {
      var start = new ProcessStartInfo(ToolName)
      {
        WorkingDirectory = project.Location.FullPath,
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };
      foreach (var argument in arguments) start.ArgumentList.Add(argument);
      start.ArgumentList.Add("--projectFile");
      start.ArgumentList.Add(project.ProjectFileLocation.FullPath);

      Process process;
      try
      {
        process = Process.Start(start);
      }
      catch (Win32Exception e)
      {
        throw new InvalidOperationException(
          $"The web reference's client cannot be generated: {ToolName} cannot be started ({e.Message}). Install it with 'dotnet tool install --global {ToolName}'.", e);
      }

      lifetime.OnTermination(() =>
      {
        if (!process.HasExited) process.Kill(true);
        process.Dispose();
      });
      var output = process.StandardOutput.ReadToEndAsync();
      var error = process.StandardError.ReadToEnd();
      process.WaitForExit();
      if (process.ExitCode != 0)
        throw new InvalidOperationException($"{ToolName} failed with exit code {process.ExitCode}: {error}{output.Result}");
    }
  }
}
