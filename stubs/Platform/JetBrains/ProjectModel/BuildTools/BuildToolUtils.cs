// Stand-in for the vendor platform's BuildToolUtils: the .NET toolset and the Mono runtime that the
// build-tool settings choose: the installation of the chosen executable, or the first one found,
// with its newest SDK.
using System.Linq;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel.BuildTools
{
  public static class BuildToolUtils
  {
    /// <summary>
    /// The version of a build tool's assembly: the file version it carries (the assembly version of
    /// MSBuild stays at its major version), or its assembly version where it has none.
    /// </summary>
    public static System.Version GetAssemblyVersion(JetBrains.Metadata.Reader.API.IMetadataAssembly assembly, ILogger logger)
    {
      var path = assembly.Location?.AssemblyPhysicalPath?.FullPath;
      try
      {
        var fileVersion = path == null ? null : System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
        if (fileVersion != null && fileVersion.FileMajorPart != 0)
          return new System.Version(fileVersion.FileMajorPart, fileVersion.FileMinorPart, fileVersion.FileBuildPart, fileVersion.FilePrivatePart);
      }
      catch (System.IO.IOException e)
      {
        logger.Warn(e);
      }
      return assembly.AssemblyName?.Version;
    }

    public static DotNetCoreToolset GetDotNetCoreToolsetFromSettings(Lifetime lifetime, IContextBoundSettingsStore store, VirtualFileSystemPath solutionDirectory)
    {
      var chosen = store.GetValue((BuildToolSettings s) => s.DotNetCliExePath);
      var installations = DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local);
      var cli = installations.FirstOrDefault(i => !string.IsNullOrEmpty(chosen) && i.ExePath.FullPath == chosen) ?? installations.FirstOrDefault();
      return cli == null ? null : new DotNetCoreToolset(cli, cli.Sdks.LastOrDefault());
    }

    public static DotNetCoreToolset GetDotNetCoreToolsetFromSettings(Lifetime lifetime, IContextBoundSettingsStore store, DotNetCoreInstallationsDetector detector) =>
      GetDotNetCoreToolsetFromSettings(lifetime, store, VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local));

    public static MonoRuntime GetMonoRuntimeFromSettings(Lifetime lifetime, IContextBoundSettingsStore store, MonoRuntimeDetector detector)
    {
      var chosen = store.GetValue((BuildToolSettings s) => s.MonoExePath);
      var runtimes = MonoRuntimeDetector.DetectWellKnownMonoRuntimes();
      return runtimes.FirstOrDefault(r => !string.IsNullOrEmpty(chosen) && r.ExePath.FullPath == chosen) ?? runtimes.FirstOrDefault();
    }
  }
}
