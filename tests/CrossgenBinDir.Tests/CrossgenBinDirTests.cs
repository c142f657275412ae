/*
 * Runs the CrossgenBinDir tool as a dotnet process, with its path read from this assembly's
 * metadata, and checks its exit code, printed output and produced images.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.PortableExecutable;
using Xunit;

public class CrossgenBinDirTests
{
  /// <summary>
  /// Single throws during type initialization if the "CrossgenBinDir" key is missing or repeated,
  /// failing every test here.
  /// </summary>
  private static readonly string Program = typeof(CrossgenBinDirTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
    .Single(x => x.Key == "CrossgenBinDir").Value;

  private static (int ExitCode, string Output) Run(params string[] args)
  {
    // Only standard output is redirected; it is read to the end before WaitForExit, so a full pipe
    // cannot stall the tool.
    var start = new ProcessStartInfo("dotnet", new[] { Program }.Concat(args)) { RedirectStandardOutput = true };
    using var process = Process.Start(start)!;
    var output = process.StandardOutput.ReadToEnd();
    // The tool gets up to 300 seconds.
    Assert.True(process.WaitForExit(300_000));
    return (process.ExitCode, output);
  }

  // Two assemblies of this build, in a folder of their own, come out as native images.
  [Fact]
  public void CompilesTheAssembliesOfAFolder()
  {
    var input = Directory.CreateTempSubdirectory().FullName;
    var output = Directory.CreateTempSubdirectory().FullName;
    foreach (var name in new[] { "JetBrains.Platform.Stub", "JetBrains.Rider.CrossgenBinDir" })
      File.Copy(Path.Combine(AppContext.BaseDirectory, name + ".dll"), Path.Combine(input, name + ".dll"));

    var (exitCode, printed) = Run("-i", input, "-o", output, "-t", "2");

    Assert.Equal(0, exitCode);
    Assert.Contains("crossgen: JetBrains.Platform.Stub.dll", printed);
    foreach (var name in new[] { "JetBrains.Platform.Stub", "JetBrains.Rider.CrossgenBinDir" })
    {
      // Each input comes out as name.ni.dll in the output folder.
      using var reader = new PEReader(File.OpenRead(Path.Combine(output, name + ".ni.dll")));
      // A non-zero managed native header directory marks an image that holds precompiled code; a
      // plain IL assembly has it empty.
      Assert.True(reader.PEHeaders.CorHeader!.ManagedNativeHeaderDirectory.Size > 0, name + " holds no native code");
    }
  }

  // An input folder that does not exist is refused: the usage is printed and the exit code is 1.
  [Fact]
  public void RefusesAMissingInputFolder()
  {
    // The missing folder must give exit code 1 with the usage printed.
    var (exitCode, printed) = Run("-i", "/no/such/folder");

    Assert.Equal(1, exitCode);
    Assert.Contains("Usage: CrossgenBinDir", printed);
  }
}
