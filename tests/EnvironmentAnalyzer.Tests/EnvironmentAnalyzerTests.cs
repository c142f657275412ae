/*
 * Tests the environment analyzer in two ways. The first runs the analyzer program as a child
 * dotnet process and reads the XML it writes. The second calls its build-tool selection directly
 * on CLI descriptions built in memory. Run starts a process, reads its standard output to the end
 * and waits for it to exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Rider.Backend.Features.EnvironmentAnalysis;
using JetBrains.Util;
using NuGet.Versioning;
using Xunit;

public class EnvironmentAnalyzerTests
{
  // The analyzer program writes the .NET installation that runs these tests, with the SDK of the
  // `dotnet` command and that SDK's MSBuild, and a JDK found through PATH.
  [Fact]
  public void WritesTheRuntimesSdksBuildToolsAndJdkOfThisMachine()
  {
    var folder = Directory.CreateTempSubdirectory("analyzer").FullName;
    // An empty jarsigner file in a jdk/bin folder, put first on PATH, is what the analyzer should
    // report as a JDK at that folder's jdk directory.
    var jdkBin = Directory.CreateDirectory(Path.Combine(folder, "jdk", "bin")).FullName;
    File.WriteAllText(Path.Combine(jdkBin, "jarsigner"), "");
    var xml = Path.Combine(folder, "environment.xml");

    // The SDK version dotnet reports here names the SDK whose runtime and MSBuild must appear in
    // the output.
    var sdkVersion = Run("dotnet", "--version").Trim();
    // The analyzer is given the output file as a single argument prefixed with /Path::.
    var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "JetBrains.Rider.Backend.EnvironmentAnalyzer.dll"), "/Path::" + xml });
    start.Environment["PATH"] = jdkBin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
    using (var analyzer = Process.Start(start)!)
    {
      // Waits up to two minutes; a timeout or a non-zero exit fails before the XML is read.
      Assert.True(analyzer.WaitForExit(120_000));
      Assert.Equal(0, analyzer.ExitCode);
    }

    var root = XDocument.Load(xml).Root!;
    // Exactly one runtime must list that SDK, and that runtime's path must be an existing file.
    var runtime = root.Element("dotNetCoreRuntimes")!.Elements("dotNetCoreRuntime")
      .Single(r => r.Elements("sdk").Any(s => (string)s.Attribute("version") == sdkVersion));
    Assert.True(File.Exists((string)runtime.Attribute("path")));
    // The matching build tool has a path ending in sdk, the SDK version and MSBuild.dll, and a
    // major version of 17 or more.
    Assert.Contains(root.Element("buildTools")!.Elements("buildTool"),
      b => ((string)b.Attribute("path")).EndsWith(Path.Combine("sdk", sdkVersion, "MSBuild.dll")) && Version.Parse((string)b.Attribute("version")).Major >= 17);
    Assert.Contains(root.Element("android")!.Elements("jdk"), j => (string)j.Attribute("path") == Path.Combine(folder, "jdk"));
  }

  // A runtime's build tools come from its highest SDK; a runtime without SDKs gives no toolset.
  [Fact]
  public void BuildToolEnvironmentTakesTheHighestSdkOfEachRuntime()
  {
    DotNetCoreSdk Sdk(string version) => new DotNetCoreSdk(NuGetVersion.Parse(version), VirtualFileSystemPath.Parse("/sdk/" + version, InteractionContext.Local));
    // The SDKs are given out of order, 6.0.100, 8.0.200 and 8.0.100; the highest by version is
    // 8.0.200, not the last one listed.
    var withSdks = new DotNetCoreCli(VirtualFileSystemPath.Parse("/a/dotnet", InteractionContext.Local), new[] { Sdk("6.0.100"), Sdk("8.0.200"), Sdk("8.0.100") });
    var withoutSdks = new DotNetCoreCli(VirtualFileSystemPath.Parse("/b/dotnet", InteractionContext.Local), new DotNetCoreSdk[0]);

    var environment = EnvironmentAnalyzer.GetBuildToolEnvironmentForRuntimes(new List<IDotNetCoreCli> { withSdks, withoutSdks }, new List<MonoRuntime>());

    // Only the CLI that has SDKs yields a toolset; the one with none is dropped.
    var toolset = Assert.Single(environment.DotNetCoreToolsets);
    Assert.Same(withSdks, toolset.Cli);
    Assert.Equal("8.0.200", toolset.Sdk.Version.ToString());
  }

  private static string Run(string file, string args)
  {
    // Output is read to the end before WaitForExit, so a full output pipe cannot stall the child
    // while the parent waits.
    using var process = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true })!;
    var output = process.StandardOutput.ReadToEnd();
    process.WaitForExit();
    return output;
  }
}
