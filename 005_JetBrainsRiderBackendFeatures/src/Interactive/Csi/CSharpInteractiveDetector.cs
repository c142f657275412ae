/*
 * Finds candidate C# Interactive executables and picks default command-line arguments for a chosen
 * one. DetectInteractiveToolPath is a lazy iterator that yields existing files from three sources
 * in a fixed order: a csi.exe beside the configured custom build tool, csi.exe under each
 * discovered build tool, and then csi/csharp scripts from detected Mono runtimes. Callers that
 * stop after the first result never run the later scans. GetDefaultArgumentsForTool is independent
 * of detection and classifies a path only by its file name and directory text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Platform;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Interactive.Csi.Options;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Interactive.Csi
{
  [ShellComponent]
  public class CSharpInteractiveDetector
  {
    /// <summary>
    /// Logs each scan stage and every detected path.
    /// </summary>
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly BuildToolContainer myBuildToolContainer;
    [NotNull] private readonly MonoRuntimeDetector myMonoRuntimeDetector;

    public CSharpInteractiveDetector(
      [NotNull] ILogger logger,
      [NotNull] BuildToolContainer buildToolContainer,
      [NotNull] MonoRuntimeDetector monoRuntimeDetector)
    {
      myLogger = logger;
      myBuildToolContainer = buildToolContainer;
      myMonoRuntimeDetector = monoRuntimeDetector;
    }

    public IEnumerable<VirtualFileSystemPath> DetectInteractiveToolPath(
      IContextBoundSettingsStore settingsStore)
    {
      myLogger.Verbose("Start detecting C# Interactive tool path...");
      // The custom build tool path setting may be blank or malformed, so it is parsed safely and
      // then checked with ExistsFile before use.
      var path = settingsStore
        .GetValue((BuildToolSettings s) => s.CustomBuildToolPath)
        .ParseVirtualPathSafe(InteractionContext.Local);
      if (path.ExistsFile)
      {
        // The candidate is the Roslyn subfolder beside the configured build tool file, not the
        // build tool itself.
        var csi = path.Directory / "Roslyn" / "csi.exe";
        if (csi.ExistsFile)
        {
          myLogger.Info(
            "Detected C# Interactive tool path from custom build tool path: {0}",
            csi);
          yield return csi;
        }
      }

      // Scan paths from BuildToolContainer.
      // Prefer MSBuild.exe with the highest version
      myLogger.Verbose("Scan BuildToolContainer paths...");
      var toolEnvironment = BuildToolEnvironment.EmptyEnvironment;
      var msBuildTools = myBuildToolContainer.Discover(toolEnvironment);
      // Newest version comes first; for equal versions the lower Priority value is yielded first.
      foreach (var buildTool in msBuildTools.OrderByDescending(x => x.Version).ThenBy(bt => bt.Priority))
      {
        var csi = buildTool.Directory / "Roslyn" / "csi.exe";
        if (csi.ExistsFile)
        {
          myLogger.Info(
            "Detected C# Interactive tool path from BuildToolContainer: {0}",
            csi);
          yield return csi;
        }
      }

      // Scan paths from MonoRuntimeDetector.
      myLogger.Verbose("Scan MonoRuntimeDetector paths...");
      var runtimes = myMonoRuntimeDetector.DetectMonoRuntimes();
      var scriptFilePaths = new List<VirtualFileSystemPath>();
      // All csi scripts from every runtime are queued before any csharp script, so csi wins when a
      // caller takes only the first hit.
      scriptFilePaths.AddRange(runtimes.ToList(it => it.RootPath / "bin" / (PlatformUtil.IsRunningUnderWindows ? "csi.bat" : "csi")));
      scriptFilePaths.AddRange(runtimes.ToList(it => it.RootPath / "bin" / (PlatformUtil.IsRunningUnderWindows ? "csharp.bat" : "csharp")));

      foreach (var scriptFilePath in scriptFilePaths)
      {
        // Entries equal to the empty path are skipped along with files that do not exist.
        if (scriptFilePath != VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext) &&
            scriptFilePath.ExistsFile)
        {
          myLogger.Info(
            "Detected C# Interactive tool path from MonoRuntimeDetector: {0}",
            scriptFilePath);
          yield return scriptFilePath;
        }
      }
    }

    /// <summary>
    /// The checks below run in order, so a csi path whose directory contains both matched texts
    /// gets the first array. For example, a tool at a directory containing "mono" with file name
    /// "csi" or "csi.bat" gets ForMonoCsiExe, because both names start with "csi".
    /// </summary>
    public static string[] GetDefaultArgumentsForTool(FileSystemPath toolPath)
    {
      if (!toolPath.IsEmpty && toolPath.Name.StartsWith("csi", StringComparison.OrdinalIgnoreCase))
      {
        if (toolPath.Directory.FullPath.IndexOf("microsoft visual studio", StringComparison.OrdinalIgnoreCase) >= 0)
          return DefaultToolArguments.ForVsCsiExe;

        // Mono does not support /r:Microsoft.CSharp.dll
        if (toolPath.Directory.FullPath.IndexOf("mono", StringComparison.OrdinalIgnoreCase) >= 0)
          return DefaultToolArguments.ForMonoCsiExe;

        // Fallback for hypothetical csi.exe location for the future
        return DefaultToolArguments.ForCsiExe;
      }

      // It's either not csi.exe, meaning csharp.bat or there is no custom csi.exe (missing Roslyn?).
      // There are no default arguments
      return DefaultToolArguments.Empty;
    }


    /// <summary>
    /// The arrays are shared static instances, so callers must copy them before adding entries;
    /// CSharpInteractiveHost does this with ToList.
    /// </summary>
    private static class DefaultToolArguments
    {
      public static readonly string[] Empty = new string[0];

      /// <summary>
      /// Same as ForCsiExe plus a System.ValueTuple.dll reference.
      /// </summary>
      public static readonly string[] ForVsCsiExe = new[]
      {
        "/r:System", "/r:System.Core", "/r:Microsoft.CSharp", "/r:System.ValueTuple.dll",
        "/u:System", "/u:System.IO", "/u:System.Collections.Generic", "/u:System.Console",
        "/u:System.Diagnostics", "/u:System.Dynamic", "/u:System.Linq", "/u:System.Linq.Expressions",
        "/u:System.Text", "/u:System.Threading.Tasks"
      };

      /// <summary>
      /// Only using directives, with no /r: references.
      /// </summary>
      public static readonly string[] ForMonoCsiExe = new[]
      {
        "/u:System", "/u:System.IO", "/u:System.Collections.Generic", "/u:System.Console",
        "/u:System.Diagnostics", "/u:System.Dynamic", "/u:System.Linq", "/u:System.Linq.Expressions",
        "/u:System.Text", "/u:System.Threading.Tasks"
      };
      
      public static readonly string[] ForCsiExe = new[]
      {
        "/r:System", "/r:System.Core", "/r:Microsoft.CSharp",
        "/u:System", "/u:System.IO", "/u:System.Collections.Generic", "/u:System.Console",
        "/u:System.Diagnostics", "/u:System.Dynamic", "/u:System.Linq", "/u:System.Linq.Expressions",
        "/u:System.Text", "/u:System.Threading.Tasks"
      };
    }
  }
}
