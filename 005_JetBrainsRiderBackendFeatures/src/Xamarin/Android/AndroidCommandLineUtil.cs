/*
 * Locates a command-line tool inside the configured JDK or Android SDK and runs it, streaming its
 * output lines to a callback the caller supplies. Two private singleton strategies implement
 * IAndroidCommandLineUtilKind: each reads its kit path from XamarinSettingsProvider, lists
 * candidate tool paths in priority order and builds the error text. TryExecute asks its strategy
 * for the kit path and takes the first candidate that is an absolute path to an existing file. It
 * then starts that file with redirected streams and waits up to 30 seconds. Each failure path
 * reports through the same callback and returns false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android
{
  /// <summary>
  /// Instances come only from the two factory methods, which pair a tool name with a kit strategy.
  /// </summary>
  public class AndroidCommandLineUtil
  {
    /// <summary>
    /// One of the two shared strategy singletons; it holds no per-instance state, so many utils can
    /// share it.
    /// </summary>
    private readonly IAndroidCommandLineUtilKind mySdkKind;

    private AndroidCommandLineUtil(IAndroidCommandLineUtilKind sdkKind, string toolName)
    {
      mySdkKind = sdkKind;
      ToolName = toolName;
    }

    /// <summary>
    /// No lookup happens here; the search runs on every TryExecute call, so a changed JDK path
    /// setting takes effect without recreating the object.
    /// </summary>
    public static AndroidCommandLineUtil FindJdkUtil(string name)
    {
      return new AndroidCommandLineUtil(JdkUtilKind.Instance, name);
    }

    public static AndroidCommandLineUtil FindAndroidSdkUtil(string name)
    {
      return new AndroidCommandLineUtil(AndroidSdkUtilKind.Instance, name);
    }

    public string ToolName { get; }

    /// <summary>
    /// Returns true only when the tool was found, started, exited within the timeout and returned
    /// exit code 0. onOutput receives progress text, every stdout and stderr line, and any failure
    /// reason, and it is also called from the process's event threads.
    /// </summary>
    public bool TryExecute(CommandLineBuilderJet arguments, Action<string> onOutput)
    {
      var sdkPath = mySdkKind.GetSdkPath();

      // An empty path means no kit location is configured, so no file is probed.
      if (sdkPath.IsEmpty)
      {
        onOutput(mySdkKind.GetKitPathNotSpecifiedErrorMessage(ToolName));
        return false;
      }

      // Candidates are produced lazily, so probing stops at the first existing file; relative
      // candidates are skipped even if such a file exists.
      var toolPath = mySdkKind
        .GetPossibleToolPaths(sdkPath, ToolName)
        .FirstOrDefault(p => p.IsAbsolute && p.ExistsFile);

      if (toolPath == null)
      {
        onOutput(mySdkKind.GetToolNotFoundInSdkErrorMessage(sdkPath, ToolName));
        return false;
      }

      // UseShellExecute must be false for stream redirection to work, and stdin is redirected so
      // that the newline written below can be delivered.
      var startInfo = new ProcessStartInfo(toolPath.FullPath, (string) arguments)
      {
        RedirectStandardError = true,
        RedirectStandardOutput = true,
        RedirectStandardInput = true,
        UseShellExecute = false,
        CreateNoWindow = true
      };

      onOutput($"Start process '{startInfo.FileName}' with arguments '{startInfo.Arguments}'");

      var process = Process.Start(startInfo);
      if (process == null)
      {
        onOutput("[Failed] Fatal error during creating process");
        return false;
      }

      var logTimeout = TimeSpan.FromSeconds(30);

      void OnOutputDataReceived(object _, DataReceivedEventArgs args)
      {
        // Data is null when a stream reaches its end, so onOutput can receive null.
        onOutput(args?.Data);
      }

      try
      {
        // Handlers are attached before the Begin…ReadLine calls so that no early line is missed;
        // both streams share one handler, so stdout and stderr lines interleave in onOutput.
        process.OutputDataReceived += OnOutputDataReceived;
        process.ErrorDataReceived += OnOutputDataReceived;

        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        // A tool that reads a line from stdin gets an empty line instead of waiting until the
        // timeout.
        process.StandardInput.WriteLine();

        // The timeout of 30 s becomes 30000 ms. On expiry the process is killed, any exception
        // from Kill is ignored, and false is returned.
        if (!process.WaitForExit((int) logTimeout.TotalMilliseconds))
        {
          onOutput($"Unable to finish process in {logTimeout.TotalSeconds} sec, terminating");
          Logger.CatchIgnore(() => process.Kill());
          return false;
        }

        // The parameterless wait also lets the asynchronous output events finish.
        process.WaitForExit();

        if (process.ExitCode != 0)
        {
          onOutput($"[Failed] process exit code is {process.ExitCode}");
          return false;
        }

        return true;
      }
      finally
      {
        // Runs on every return path, including timeout and non-zero exit, stopping the async reads
        // and detaching the handler so no further lines reach onOutput.
        process.CancelOutputRead();
        process.CancelErrorRead();

        process.OutputDataReceived -= OnOutputDataReceived;
        process.ErrorDataReceived -= OnOutputDataReceived;
      }
    }

    [NotNull]
    private static string[] GetPossibleToolFileNames([NotNull] string name)
    {
      // On Windows, for example, "adb" is probed as "adb.exe" and then as "adb.bat"; on other
      // platforms only the bare name is probed.
      if (!PlatformUtil.IsRunningUnderWindows)
        return new[] {name};
      return new[] {name + ".exe", name + ".bat"};
    }

    /// <summary>
    /// JDK strategy: tools are looked up only under the JDK's bin folder.
    /// </summary>
    private class JdkUtilKind : IAndroidCommandLineUtilKind
    {
      private const string JdkIsMissingMessage = "Make sure that the JDK is installed and configured correctly";

      private JdkUtilKind()
      {
      }

      public string GetToolNotFoundInSdkErrorMessage(FileSystemPath sdkPath, string toolName) =>
        !sdkPath.IsEmpty
          ? $"Tool '{toolName}' was not found at {sdkPath}. {JdkIsMissingMessage}"
          : $"Tool {toolName} was not found. {JdkIsMissingMessage}";

      public string GetKitPathNotSpecifiedErrorMessage(string toolName) =>
        $"Tool {toolName} was not found because JDK path is not specified. {JdkIsMissingMessage}";

      public IEnumerable<FileSystemPath> GetPossibleToolPaths(FileSystemPath sdkPath, string toolName)
      {
        foreach (var fileName in GetPossibleToolFileNames(toolName))
        {
          // The / operator appends path segments, so on Windows "java" yields <jdk>/bin/java.exe
          // and then <jdk>/bin/java.bat.
          yield return sdkPath / "bin" / fileName;
        }
      }

      public FileSystemPath GetSdkPath() =>
        FileSystemPath.TryParse(Shell.Instance.GetComponent<XamarinSettingsProvider>().JavaDevelopmentKitPath.Value);

      public static readonly IAndroidCommandLineUtilKind Instance = new JdkUtilKind();
    }

    /// <summary>
    /// Android SDK strategy: it searches build-tools version folders newest first, then
    /// platform-tools, and finally the SDK's tools folder.
    /// </summary>
    private class AndroidSdkUtilKind : IAndroidCommandLineUtilKind
    {
      private const string InstallSdkMessage = "Install any Android build tools or platform tools";

      private AndroidSdkUtilKind()
      {
      }

      /// <summary>
      /// After the headline, the message names the SDK root and each build-tools or platform-tools
      /// folder that was searched, one per tab-indented line.
      /// </summary>
      public string GetToolNotFoundInSdkErrorMessage(FileSystemPath sdkPath, string toolName)
      {
        var builder = new StringBuilder(
          $"Unable to find '{toolName}' tool in Android SDK. {InstallSdkMessage}");
        builder.AppendLine($"\tAndroid SDK: '{sdkPath}'");
        foreach (var buildToolsPath in GetBuildToolPaths(sdkPath))
        {
          builder.AppendLine($"\tBuild Tool: '{buildToolsPath}'");
        }

        return builder.ToString();
      }

      public string GetKitPathNotSpecifiedErrorMessage(string toolName)
      {
        return $"Tool '{toolName}' was not found because Android SDK path is not specified. {InstallSdkMessage}";
      }

      /// <summary>
      /// On Windows, with build-tools 30.0.3 and 29.0.2 plus platform-tools, tool x is probed as
      /// 30.0.3/bin/x.exe, 30.0.3/x.exe, 30.0.3/bin/x.bat and 30.0.3/x.bat. The same pattern
      /// follows for 29.0.2 and for platform-tools, and last come tools/x.exe and tools/x.bat.
      /// </summary>
      public IEnumerable<FileSystemPath> GetPossibleToolPaths(FileSystemPath sdkPath, string toolName)
      {
        var fileNames = GetPossibleToolFileNames(toolName);
        foreach (var buildToolsPath in GetBuildToolPaths(sdkPath))
        {
          foreach (var fileName in fileNames)
          {
            yield return buildToolsPath / "bin" / fileName;
            yield return buildToolsPath / fileName;
          }
        }

        foreach (var fileName in fileNames)
        {
          yield return sdkPath / "tools" / fileName;
        }
      }

      public FileSystemPath GetSdkPath()
      {
        return FileSystemPath.TryParse(
          Shell.Instance.GetComponent<XamarinSettingsProvider>().AndroidSdkPath.Value);
      }

      /// <summary>
      /// The result is empty when neither build-tools nor platform-tools exists under the SDK path.
      /// </summary>
      [NotNull]
      private static IReadOnlyList<FileSystemPath> GetBuildToolPaths([NotNull] FileSystemPath sdkPath)
      {
        var versions = new List<(Version, FileSystemPath)>();

        var buildTools = sdkPath / "build-tools";
        if (buildTools.IsAbsolute && buildTools.ExistsDirectory)
        {
          foreach (var buildToolsVersionPath in buildTools.GetChildDirectories())
          {
            // A folder with a non-numeric name gets int.MaxValue.int.MaxValue, so it sorts ahead
            // of every numeric version.
            if (!Version.TryParse(buildToolsVersionPath.Name, out var buildToolVersion))
            {
              Logger.DebugOrTrace<AndroidCommandLineUtil>($"Unknown AndroidSdkUtil version: ${buildToolsVersionPath.Name}");
              // Newest versions without numeric format, put them beyond
              buildToolVersion = new Version(int.MaxValue, int.MaxValue);
            }

            versions.Add((buildToolVersion, buildToolsVersionPath));
          }
        }

        var platformTools = sdkPath / "platform-tools";
        if (platformTools.IsAbsolute && platformTools.ExistsDirectory)
        {
          // Version 0.0 is not above any parsed version, so platform-tools comes after every
          // build-tools folder.
          versions.Add((new Version(0, 0), platformTools));
        }

        // OrderByDescending is stable, so equal versions, such as several non-numeric names, keep
        // their directory enumeration order.
        var orderByDescending = versions.OrderByDescending(x => x.Item1);
        var select = orderByDescending.Select(x => x.Item2);
        return select.ToList();
      }

      public static readonly IAndroidCommandLineUtilKind Instance = new AndroidSdkUtilKind();
    }

    /// <summary>
    /// Strategy contract that TryExecute relies on: kit path lookup, ordered candidate paths, and
    /// the two error messages.
    /// </summary>
    private interface IAndroidCommandLineUtilKind
    {
      FileSystemPath GetSdkPath();

      IEnumerable<FileSystemPath> GetPossibleToolPaths(FileSystemPath sdkPath, string toolName);

      string GetToolNotFoundInSdkErrorMessage(FileSystemPath sdkPath, string toolName);

      string GetKitPathNotSpecifiedErrorMessage(string toolName);
    }
  }
}
