/*
 * Works out how to launch a project for one target framework and packs the result into a
 * ProjectOutput holding an executable path, its arguments and a working directory. For .NET Core
 * projects it first reads the MSBuild RunCommand and RunArguments properties. A "dotnet App.dll"
 * or "dotnet exec App.dll" command is unwrapped into the dll plus the remaining arguments. On
 * Unix, for web SDK projects, an app host executable may be swapped for the .dll beside it. Other
 * projects, and .NET Core projects whose detection fails, fall back to the project's output file
 * path. The working directory defaults to that file's folder and can be overridden by
 * RunWorkingDirectory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.Utils;
using JetBrains.RdBackend.Common.Features.ProjectModel.TargetFrameworks;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;
using JetBrains.Util.Text;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionInstanceComponent]
  public class ProjectRunnableOutputDetector
  {
    private readonly ILogger myLogger;
    private readonly RunnableProjectsModel myRunnableProjectsModel;
    private readonly ISolutionToolset mySolutionToolset;

    public ProjectRunnableOutputDetector(
      ILogger logger,
      ISolution solution,
      ISolutionToolset solutionToolset)
    {
      myLogger = logger;
      // The protocol model is kept so that ShouldPreferDllWhenAppHostIsAvailable can read the
      // user's runnable-project settings on each call.
      myRunnableProjectsModel = solution.GetProtocolSolution().GetRunnableProjectsModel();
      mySolutionToolset = solutionToolset;
    }

    /// <summary>
    /// Returns null when the output path is empty, when a .NET Core configuration reports no run
    /// command, or when the output type is not an executable. Passing
    /// areRunCommandPropertiesRequired = false skips the run-command check and falls back to the
    /// output folder as the working directory, so libraries still get an output.
    /// </summary>
    [CanBeNull]
    public ProjectOutput CalculateProjectOutput(
      IProject project,
      TargetFrameworkId tfm,
      bool areRunCommandPropertiesRequired = true)
    {
      FileSystemPath fileSystemPath;
      List<string> arguments = null;

      if (project.IsDotNetCoreProject())
      {
        if (areRunCommandPropertiesRequired)
        {
          var configuration = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(tfm);
          // A missing configuration does not stop the method here; only a configuration that
          // exists and reports no run command does.
          if (configuration != null && !configuration.HasRunCommand)
          {
            myLogger.Trace($"Project is .NET Core project but has no entry point in target framework {tfm}");
            return null;
          }
        }

        // Arguments stay null unless detection succeeds; the final call replaces null with an
        // empty list.
        var commandDetectionResult = DetectRunCommandFromMsBuild(project, tfm, ShouldPreferDllWhenAppHostIsAvailable(project));
        if (commandDetectionResult != null)
        {
          var parameters = commandDetectionResult.Value;
          fileSystemPath = parameters.Executable;
          arguments = parameters.Arguments;
          if (myLogger.IsTraceEnabled())
            myLogger.Trace($"Run command/arguments detected: {fileSystemPath} / {string.Join(" ", arguments)}");
        }
        else
        {
          fileSystemPath = project.GetOutputFilePath(tfm).ToNativeFileSystemPath();
        }
      }
      else
      {
        fileSystemPath = project.GetOutputFilePath(tfm).ToNativeFileSystemPath();
      }

      // An empty path means no output file could be determined, so there is nothing to run.
      if (fileSystemPath == FileSystemPath.Empty) return null;
      
      var workingDirectory = CalculateWorkingDirectory(project, tfm, fileSystemPath);
      
      // CalculateWorkingDirectory returns null only for non-executable output types. When
      // run-command properties are not required, the output file's own folder is used instead.
      if (workingDirectory == null && !areRunCommandPropertiesRequired)
        workingDirectory = fileSystemPath.Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

      if (workingDirectory == null)
        return null;

      return ProjectOutputBuilder.Create(tfm.ToRdTargetFrameworkInfo(), fileSystemPath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix), arguments ?? new List<string>(), workingDirectory, runtimePath: "", configurationAndPlatform: null);
    }

    /// <summary>
    /// Returns true only when all of these hold: the runtime platform is Unix, the setting is not
    /// turned off, the .NET SDK is 6.0.0 or newer, and the project file uses the web SDK.
    /// </summary>
    private bool ShouldPreferDllWhenAppHostIsAvailable(IProject project)
    {
      if (PlatformUtil.RuntimePlatform != PlatformUtil.Platform.Unix)
        return false;

      var runnableProjectsSettings = myRunnableProjectsModel.Settings.Maybe;
      // If the settings are absent or null, the preference counts as enabled.
      var preferDllOverAppHostOnMac = !runnableProjectsSettings.HasValue || runnableProjectsSettings.Value == null || runnableProjectsSettings.Value.PreferDllOverAppHostOnMacOS;
      if (!preferDllOverAppHostOnMac)
        return false;

      // only SDKs >= 6.0.0 generate RunCommand properties
      var sdkVersion = mySolutionToolset.GetDotNetCoreToolset()?.Sdk?.Version;
      if (sdkVersion == null || sdkVersion < new NuGetVersion(6, 0, 0))
        return false;

      // Run command properties are only generated for applications
      var targetFrameworkIdInProjectFile = project.GetComponent<TargetFrameworkIdInProjectFile>();
      return targetFrameworkIdInProjectFile.IsMicrosoftNetSdkWebProject(project.ProjectFileLocation);
    }

    /// <summary>
    /// Reads RunCommand and RunArguments from the managed configuration and parses them with the
    /// string overload. When the dll is preferred and UseAppHost is "true", a non-dll executable
    /// inside the project folder is replaced by the same path with ".dll" appended, for example
    /// bin/Debug/net6.0/App becomes bin/Debug/net6.0/App.dll. The arguments are kept unchanged.
    /// </summary>
    private ProjectOutputParameters? DetectRunCommandFromMsBuild(IProject project, TargetFrameworkId tfm, bool preferDllWhenAppHostIsAvailable)
    {
      var managedProjectConfiguration = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(tfm);
      if (managedProjectConfiguration == null)
      {
        myLogger.Trace("Not a managed project {0}, skip .NET Core run command detection", project);
        return null;
      }

      var runCommand = managedProjectConfiguration.PropertiesCollection.GetReadOnlyValueSafe("RunCommand");
      myLogger.Trace("Run command detected: {0}", runCommand ?? "[null]");
      var runArguments = managedProjectConfiguration.PropertiesCollection.GetReadOnlyValueSafe("RunArguments");
      myLogger.Trace("Run arguments detected: {0}", runArguments ?? "[null]");

      var parameters = DetectRunCommandFromMsBuild(runCommand, runArguments);

      if (preferDllWhenAppHostIsAvailable && parameters.HasValue)
      {
        // ProjectOutputParameters is a struct, so p is a copy; setting p.Executable does not
        // change parameters, and that is why p itself is returned.
        var p = parameters.Value;
        var useAppHost = string.Equals(managedProjectConfiguration.PropertiesCollection.GetReadOnlyValueSafe("UseAppHost"),
          "true", StringComparison.OrdinalIgnoreCase);
        var executable = p.Executable;
        var projectDirectory = project.Location.ToNativeFileSystemPath();
        // Limits the swap to outputs built under the project's own directory tree.
        var projectOutputPathIsInProjectDirectoryTree = projectDirectory.IsPrefixOf(executable);
        if (projectOutputPathIsInProjectDirectoryTree && useAppHost && !executable.ExtensionNoDot.Equals("dll", StringComparison.OrdinalIgnoreCase))
        {
          var outputDll = FileSystemPath.Parse(executable + ".dll");
          // If the dll is missing, the method falls through and returns the unmodified app host
          // parameters.
          if (!outputDll.ExistsFile)
          {
            myLogger.Verbose(
              "Wanted to replace the app host executable \"{0}\" with \"{1}\", but the latter file doesn't exist.",
              executable, outputDll);
          }
          else
          {
            myLogger.Verbose(
              "Replacing app host executable \"{0}\" with \"{1}\", preferDllWhenAppHostIsAvailable = true.", executable,
              outputDll);
            p.Executable = outputDll;
            return p;
          }
        }
      }

      return parameters;
    }

    /// <summary>
    /// For a non-dotnet command, RunCommand must be an absolute path and all the arguments are
    /// kept. For the CLI, for example RunCommand "dotnet" with RunArguments "exec /out/App.dll
    /// --x", the result is /out/App.dll with arguments ["--x"].
    /// </summary>
    private ProjectOutputParameters? DetectRunCommandFromMsBuild([CanBeNull] string runCommand, [CanBeNull] string runArguments)
    {
      if (runCommand.IsNullOrWhitespace())
      {
        myLogger.Trace("RunCommand is empty; .NET Core run command detector is terminating");
        return null;
      }

      // Taking only the file name lets a full path such as /usr/share/dotnet/dotnet still be
      // recognised as the .NET CLI.
      var executableName = Path.GetFileName(runCommand);
      if (executableName.IsNullOrEmpty())
      {
        myLogger.Trace("RunCommand executable name is empty; .NET Core run command detector is terminating");
        return null;
      }

      var isDotnetCli = executableName.Equals("dotnet", StringComparison.OrdinalIgnoreCase) ||
                        executableName.Equals("dotnet.exe", StringComparison.OrdinalIgnoreCase);
      myLogger.Trace("Is .NET CLI: {0}", isDotnetCli);

      // Splits the RunArguments string into separate arguments; a null string yields an empty
      // list.
      var arguments = runArguments == null ? new List<string>() : CommandLineUtil.ToArray(runArguments).ToList();

      if (!isDotnetCli)
      {
        myLogger.Info("Execution parameters detected from MsBuild properties: {0} {1}", runCommand, runArguments);
        var executable = FileSystemPath.TryParse(runCommand);
        if (executable.IsEmpty || !executable.IsAbsolute)
        {
          myLogger.Warn("Couldn't parse path from command: {0}", runCommand);
          return null;
        }

        return new ProjectOutputParameters
        {
          Executable = executable,
          Arguments = arguments
        };
      }

      // A bare "dotnet" with no arguments names no assembly to run.
      if (arguments.Count == 0)
      {
        myLogger.Trace("No arguments for .NET CLI found");
        return null;
      }

      var isExecMode = arguments[0].Equals("exec", StringComparison.OrdinalIgnoreCase);
      if (isExecMode && arguments.Count < 2)
      {
        myLogger.Trace("No arguments for .NET CLI exec command found");
        return null;
      }

      // The assembly path comes directly after "exec", or is the first argument otherwise.
      var executablePathString = isExecMode ? arguments[1] : arguments[0];
      var executablePath = FileSystemPath.TryParse(executablePathString);
      // The path must be absolute and end in .dll or .exe, so a relative path or a verb such as
      // "run" is rejected.
      var isValid = executablePath.IsAbsolute && (executablePath.ExtensionNoDot.Equals("dll", StringComparison.OrdinalIgnoreCase) || executablePath.ExtensionNoDot.Equals("exe", StringComparison.OrdinalIgnoreCase));
      if (!isValid)
      {
        myLogger.Warn("Could not parse an executable path passed to .NET CLI: {0}", executablePathString);
        return null;
      }

      return new ProjectOutputParameters
      {
        Executable = executablePath,
        Arguments = arguments.Slice(isExecMode ? 2 : 1).ToList()
      };
    }

    /// <summary>
    /// Starts from the output file's folder; for netcoreapp 1.x web applications it uses the
    /// project file's folder instead. A configuration whose output type is not a console or Windows
    /// exe yields null. A non-empty RunWorkingDirectory overrides both defaults, and a missing
    /// configuration keeps the default.
    /// </summary>
    [CanBeNull]
    private string CalculateWorkingDirectory(IProject project, TargetFrameworkId tfm, FileSystemPath projectOutputPath)
    {
      var workingDirectory = projectOutputPath.Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

      if (tfm.IsNetCoreApp && tfm.Version.Major == 1 && project.IsWebApplication())
        workingDirectory = project.ProjectFileLocation.Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

      var props = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(tfm);
      if (props != null)
      {
        if (props.OutputType != ProjectOutputType.CONSOLE_EXE && props.OutputType != ProjectOutputType.WIN_EXE)
        {
          myLogger.Trace("Project OutputType = {0}, skip configuration", props.OutputType);
          return null;
        }

        var runWorkingDirectory = FileSystemPath.TryParse(
          props.PropertiesCollection.GetReadOnlyValueSafe("RunWorkingDirectory", String.Empty)
        );
        if (!runWorkingDirectory.IsNullOrEmpty())
          workingDirectory = runWorkingDirectory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
      }

      return workingDirectory;
    }
    
    /// <summary>
    /// A value type, so each copy has its own Executable; see DetectRunCommandFromMsBuild.
    /// </summary>
    private struct ProjectOutputParameters
    {
      [NotNull] 
      public FileSystemPath Executable { get; set; }
      [NotNull]
      public List<string> Arguments { get; set; }
    }
  }
}
