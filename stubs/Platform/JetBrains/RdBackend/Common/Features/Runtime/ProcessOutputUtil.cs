// Stand-in for the vendor platform's ProcessOutputUtil: reads what a runtime's executable prints
// about itself.
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Runtime
{
  /// <summary>
  /// Runs the executable with --version, waits, and returns the first dotted number after "version
  /// ".
  /// </summary>
  public static class ProcessOutputUtil
  {
    public static string ExtractMonoVersion(FileSystemPath monoExe)
    {
      var start = new ProcessStartInfo(monoExe.FullPath, "--version") { RedirectStandardOutput = true, UseShellExecute = false };
      using var process = Process.Start(start) ?? throw new InvalidOperationException("Cannot start " + monoExe);
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      var match = Regex.Match(output, @"version (\d+(\.\d+)+)");
      if (!match.Success) throw new InvalidOperationException($"No version in the output of '{monoExe} --version'");
      return match.Groups[1].Value;
    }
  }
}
