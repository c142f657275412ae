using System;
using System.Diagnostics;
using System.IO;
using JetBrains.Lifetimes;
using JetBrains.Serialization;
using JetBrains.Util;

namespace JetBrains.ClrStack.Worker;

public static partial class RunProcessHelper
{
  /// <summary>
  /// Runs this program in one-shot mode under the 32-bit runtime host, with
  /// <see cref="SerializeToBytesToEnvVar"/> naming a file that it fills with the serialized
  /// result, and reads that result back. The child is killed when the lifetime ends first.
  /// </summary>
  private static T Run32BitProcessInternal<T>(Lifetime outerLifetime, ExecuteOptions options,
    Func<UnsafeReader, T> deserialize)
  {
    var resultFile = FileSystemPath.Parse(Path.GetTempFileName());
    try
    {
      var startInfo = new ProcessStartInfo(Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "dotnet", "dotnet.exe"))
      {
        UseShellExecute = false
      };
      startInfo.ArgumentList.Add(typeof(RunProcessHelper).Assembly.Location);
      startInfo.ArgumentList.Add($"--pid={options.Pid}");
      if (options.Suspend)
        startInfo.ArgumentList.Add("--suspend");
      if (options.TimeoutMs is { } timeout)
        startInfo.ArgumentList.Add($"--timeout={timeout}");
      if (options.CreateSnapshotAndAttach)
        startInfo.ArgumentList.Add("--createSnapshotAndAttach");
      startInfo.Environment[SerializeToBytesToEnvVar] = resultFile.FullPath;

      using var process = Process.Start(startInfo)!;
      try
      {
        process.WaitForExitAsync(outerLifetime).GetAwaiter().GetResult();
      }
      catch (OperationCanceledException)
      {
        process.Kill();
        throw;
      }

      if (process.ExitCode != 0)
        throw new InvalidOperationException($"The 32-bit stack collector exited with code {process.ExitCode}");
      return deserialize(new UnsafeReader(resultFile.ReadAllBytes()));
    }
    finally
    {
      resultFile.DeleteFile();
    }
  }
}
