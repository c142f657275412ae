/*
 * Finds JDK and Android SDK command-line tools from the paths in the Xamarin settings, and runs a
 * tool with its output sent to a callback. Lookups return FileSystemPath.Empty when no file is
 * found. ExecuteTool accepts that result, reports it through the callback and returns -1. The SDK
 * search checks build-tools folders from the highest version down, then platform-tools, then the
 * SDK's tools folder. On Windows each tool name is tried with .exe and then .bat. The missing-tool
 * message lists the same folders that GetBuildToolPaths returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  public static class AndroidToolingTools
  {
    [NotNull]
    public static FileSystemPath FindJdkTool(string toolName)
    {
      var sdkPath = FileSystemPath.TryParse(Shell.Instance.GetComponent<XamarinSettingsProvider>().JavaDevelopmentKitPath.Value);
      // With no JDK path set, nothing is probed.
      if (sdkPath.IsEmpty)
        return FileSystemPath.Empty;

      var toolExecutables = GetToolFileNames(toolName);
      var binPath = sdkPath / "bin";

      foreach (var toolExecutable in toolExecutables)
      {
        var toolPath = binPath / toolExecutable;
        // A candidate counts only if its path is absolute and names an existing file.
        if (toolPath.IsAbsolute && toolPath.ExistsFile)
          return toolPath;
      }
      return FileSystemPath.Empty;
    }

    [NotNull]
    public static FileSystemPath FindAndroidSdkTool(string toolName)
    {
      var sdkPath = FileSystemPath.TryParse(Shell.Instance.GetComponent<XamarinSettingsProvider>().AndroidSdkPath.Value);
      var toolExecutables = GetToolFileNames(toolName);

      // Highest build-tools version first, platform-tools last.
      var toolPaths = GetBuildToolPaths(sdkPath);
      foreach (var toolPath in toolPaths)
      {
        foreach (var toolExecutable in toolExecutables)
        {
          // Each folder is checked for bin/<tool> before <tool> at its root, for each file name in
          // turn.
          var absolutePath = toolPath / "bin" / toolExecutable;
          if (absolutePath.IsAbsolute && absolutePath.ExistsFile)
            return absolutePath;

          absolutePath = toolPath / toolExecutable;
          if (absolutePath.IsAbsolute && absolutePath.ExistsFile)
            return absolutePath;
        }
      }

      // Last resort: the SDK's tools folder, checked only after every folder from
      // GetBuildToolPaths.
      foreach (var toolExecutable in toolExecutables)
      {
        var absolutePath = (sdkPath / "tools") / toolExecutable;
        if (absolutePath.IsAbsolute && absolutePath.ExistsFile)
          return absolutePath;
      }

      return FileSystemPath.Empty;
    }

    public static string CreateMissingAndroidSdkToolMessage(string toolName)
    {
      var builder = new StringBuilder($"Unable to find '{toolName}' tool in Android SDK, install any Android build tools or platform tools");
      
      var sdkPath = FileSystemPath.TryParse(Shell.Instance.GetComponent<XamarinSettingsProvider>().AndroidSdkPath.Value);
      builder.AppendLine($"Android SDK: '{sdkPath}'");

      // Lists the candidate folders in the order FindAndroidSdkTool searches them.
      var toolPaths = GetBuildToolPaths(sdkPath);
      foreach (var toolPath in toolPaths)
        builder.AppendLine($"\tBuild Tool: '{toolPath}'");

      return builder.ToString();
    }

    public static int ExecuteTool(FileSystemPath path, CommandLineBuilderJet arguments, Action<string> onOutput)
    {
      // Empty is what the Find methods return when nothing was found.
      if (path.IsEmpty)
      {
        onOutput("Tool was not found. Make sure that the JDK and Android SDK are installed and configured correctly");
        return -1;
      }
      if (!path.IsAbsolute || !path.ExistsFile)
      {
        onOutput($"Tool '{path}' was not found. " +
                "Make sure that the JDK and Android SDK are installed and configured correctly");
        return -1;
      }
      // Output and error are redirected so they can be read through events; this needs
      // UseShellExecute off.
      var startInfo = new ProcessStartInfo(path.FullPath, arguments)
      {
        RedirectStandardError = true,
        RedirectStandardOutput = true,
        RedirectStandardInput = true,
        UseShellExecute = false,
        CreateNoWindow = true
      };
      onOutput("Start process '" + startInfo.FileName + "' with arguments '" + startInfo.Arguments + "'");
      var process = Process.Start(startInfo);
      if (process == null)
      {
        onOutput("Fatal error during creating process");
        return -1;
      }
      // Data is null when a stream closes, so onOutput can receive null.
      process.OutputDataReceived += (sender, args) => onOutput(args?.Data);
      process.ErrorDataReceived += (sender, args) => onOutput(args?.Data);
      process.BeginOutputReadLine();
      process.BeginErrorReadLine();

      // Sends one empty line to the tool's standard input.
      process.StandardInput.WriteLine();
      var timeout = TimeSpan.FromSeconds(30);
      // After 30 s the process is killed, any exception from Kill is ignored, and -1 is returned.
      if (!process.WaitForExit((int)timeout.TotalMilliseconds))
      {
        onOutput($"Unable to finish process in {timeout.TotalSeconds} sec, terminating");
        Logger.CatchIgnore(() => process.Kill());
        return -1;
      }
      // The parameterless wait also lets the asynchronous output events finish.
      process.WaitForExit();
      // The tool's own exit code, read once both waits have finished.
      return process.ExitCode;
    }

    [NotNull]
    private static IReadOnlyList<FileSystemPath> GetBuildToolPaths([NotNull] FileSystemPath sdkPath)
    {
      // Keyed by version so the folders can be sorted with the highest first.
      var foundPaths = new Dictionary<Version, FileSystemPath>();

      var buildToolsRoot = sdkPath / "build-tools";
      if (buildToolsRoot.IsAbsolute && buildToolsRoot.ExistsDirectory)
        foreach (var directory in buildToolsRoot.GetChildDirectories())
        {
          // Example: folders read in the order 29.0.2, preview, 30.0.3. The name preview is added
          // when Count is 1 and gets the key (2147483647, 2147483646), so the sorted order is
          // preview, 30.0.3, 29.0.2.
          if (!Version.TryParse(directory.Name, out var version))
            version = new Version(int.MaxValue, int.MaxValue - foundPaths.Count);
          // Add throws on a duplicate key, so each unparsable folder name gets its own key
          // above any plain version number.
          foundPaths.Add(version, directory);
        }

      var platformToolsPath = sdkPath / "platform-tools";
      // Version 0.0 sorts platform-tools below every build-tools folder with a normal version.
      if (platformToolsPath.IsAbsolute && platformToolsPath.ExistsDirectory)
        foundPaths.Add(new Version(0, 0), platformToolsPath);

      return foundPaths.OrderByDescending(x => x.Key).Select(x => x.Value).ToList();
    }

    [NotNull]
    private static string[] GetToolFileNames([NotNull] string name)
    {
      // Outside Windows only the bare name is tried; on Windows .exe comes before .bat.
      if (!PlatformUtil.IsRunningUnderWindows)
        return new[] { name };
      return new[] { name + ".exe", name + ".bat" };
    }
  }
}
