// Stand-in for the vendor platform's RiderSolutionToolset: the solution's .NET toolset: the first
// .NET installation found on this machine, with its newest SDK (the IDE's choice of another toolset
// is not made here), and the MSBuild of the newest .NET SDK beside the runtime that runs the
// backend as the solution's build tool; the first well-known Mono installation as its Mono runtime.
using System;
using JetBrains.Application.Platform;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Toolset
{
  [SolutionComponent]
  public class RiderSolutionToolset : ISolutionToolset
  {
    private DotNetCoreToolset myToolset;
    private MonoRuntime myMonoRuntime;

    public RiderSolutionToolset() => Detect();

    /// <summary>Looks for the toolset again and tells of it.</summary>
    public void Refresh()
    {
      Detect();
      Changed.Fire(Unit.Instance);
    }

    private void Detect()
    {
      var cli = DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local).FirstOrDefault();
      if (cli != null) myToolset = new DotNetCoreToolset(cli, cli.Sdks.LastOrDefault());
      myMonoRuntime = MonoRuntimeDetector.DetectWellKnownMonoRuntimes().FirstOrDefault();
    }

    public ISimpleSignal Changed { get; } = new SimpleSignal("RiderSolutionToolset.Changed");

    public DotNetCoreToolset GetDotNetCoreToolset() => myToolset;
    public MonoRuntime GetMonoRuntime() => myMonoRuntime;

    /// <summary>
    /// The x86 and x64 installations that the .NET installers put in the `x86` and `x64` folders of
    /// an installation of another architecture (an Arm machine), or null.
    /// </summary>
    public DotNetCoreToolset GetNonNativeX86DotNetCoreToolset() => NonNative(Architecture.X86);
    public DotNetCoreToolset GetNonNativeX64DotNetCoreToolset() => NonNative(Architecture.X64);

    private DotNetCoreToolset NonNative(Architecture architecture) =>
      myToolset == null || RuntimeInformation.OSArchitecture == architecture ? null
        : DotNetCoreCli.Create(myToolset.Cli.InstallationFolder / architecture.ToString().ToLowerInvariant());

    public IBuildTool GetBuildTool()
    {
      // The runtime lives in <dotnet>/shared/Microsoft.NETCore.App/<version>.
      var sdks = new DirectoryInfo(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "..", "..", "..", "sdk"));
      if (!sdks.Exists) return null;
      var newest = sdks.GetDirectories().Where(d => File.Exists(Path.Combine(d.FullName, "MSBuild.dll")))
        .Select(d => (folder: d, version: Version.TryParse(d.Name.Split('-')[0], out var v) ? v : null))
        .Where(s => s.version != null).OrderBy(s => s.version).LastOrDefault();
      return newest.folder == null ? null
        : new BuildTool(VirtualFileSystemPath.Parse(Path.Combine(newest.folder.FullName, "MSBuild.dll"), InteractionContext.Local), newest.version);
    }
  }
}
