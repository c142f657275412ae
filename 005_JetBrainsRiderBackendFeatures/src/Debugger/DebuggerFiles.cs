/*
 * Builds the list of files and directories, relative to the debugger root, that make up the
 * debugger and process-enumerator workers for one runtime. Both public builders start from a set
 * of assemblies, found either from build binaries or from this class's assembly. They then append
 * the same runtime-specific extras: worker executables in every bitness and suffix variant, their
 * runtimeconfig and deps files, native directories and per-architecture native worker files. Each
 * entry is a DebuggerFile with a path and a directory flag, gathered in a private list wrapper and
 * returned as a new List.
 */
using System.Collections;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.HabitatDetector;
using JetBrains.Util;
using JetBrains.Util.Storage;
using JetBrains.Lifetimes;
using System;
using System.Collections.Generic;
using JetBrains.Rider.Backend.Features.Util;
using NuGet.Packaging;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  public class DebuggerFiles
  {
    /// <summary>
    /// These are the two worker base names, and executable names, JSON config file names and native
    /// file paths are all derived from them.
    /// </summary>
    private const string DEBUGGER_NAME = "JetBrains.Debugger.Worker";
    private const string ENUMERATOR_NAME = "JetBrains.ProcessEnumerator.Worker";

    public readonly struct DebuggerFile
    {
      /// <summary>
      /// Create instance of <see cref="DebuggerFile"/> for file from paths collection.
      /// </summary>
      /// <param name="path">Path to debugger file relatively from debugger root.</param>
      /// <param name="isDirectory">Flag that shows if debugger file is a directory.</param>
      public DebuggerFile(string path, bool isDirectory)
      {
        Path = path;
        IsDirectory = isDirectory;
      }

      /// <summary>
      /// Path to debugger file relatively from debugger root.
      /// </summary>
      public string Path { get; }
      /// <summary>
      /// Flag that shows if debugger file is a directory.
      /// </summary>
      public bool IsDirectory { get; }

      /// <summary>
      /// Create instance of <see cref="DebuggerFile"/> for single file.
      /// </summary>
      public static DebuggerFile File(string path) => new DebuggerFile(path, false);

      /// <summary>
      /// Create instance of <see cref="DebuggerFile"/> for single file.
      /// W/o <see cref="VirtualFileSystemPath"/>
      /// </summary>
      public static DebuggerFile File(RelativePath path) => File(path.ToString());

      /// <summary>
      /// Create instance of <see cref="DebuggerFile"/> for all directory content.
      /// </summary>
      public static DebuggerFile Directory(string path) => new DebuggerFile(path, true);

      /// <summary>
      /// Create instance of <see cref="DebuggerFile"/> for directory.
      /// W/o <see cref="VirtualFileSystemPath"/>
      /// </summary>
      public static DebuggerFile Directory(RelativePath path) => Directory(path.ToString());
    }

    /// <summary>
    /// A thin wrapper over a List that turns paths into DebuggerFile entries. It keeps insertion
    /// order and does not remove duplicates.
    /// </summary>
    private class DebuggerFilesList : IEnumerable<DebuggerFile>
    {
      private readonly List<DebuggerFile> myFiles = new List<DebuggerFile>();

      public void AddFile(string path) => myFiles.Add(DebuggerFile.File(path));

      public void AddDirectory(string path) => myFiles.Add(DebuggerFile.Directory(path));

      public void AddDirectory(RelativePath path) => myFiles.Add(DebuggerFile.Directory(path));

      public void AddFiles(IEnumerable<string> paths) => myFiles.AddRange(paths.Select(path => DebuggerFile.File(path)));

      public void AddFiles(IEnumerable<RelativePath> paths) => myFiles.AddRange(paths.Select(path => DebuggerFile.File(path)));

      public void AddDirectories(IEnumerable<string> paths) => myFiles.AddRange(paths.Select(path => DebuggerFile.Directory(path)));

      public IEnumerator<DebuggerFile> GetEnumerator() => myFiles.GetEnumerator();

      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    
    /// <summary>
    /// In the build-time variant the assemblies come from the supplied binaries, with the logger
    /// passed along, and the runtime extras are appended afterwards.
    /// </summary>
    [NotNull]
    public static List<DebuggerFile> GetDebuggerFilesOnBuild(Lifetime lifetime, IEnumerable<ImmutableFileItem> binaries, [NotNull] JetRuntimeId runtimeId, ILogger logger)
    {
      var debuggerFiles = new DebuggerFilesList();
      
      debuggerFiles.AddFiles(GetDebuggerAssembliesOnBuild(lifetime, binaries, logger));
      AddAdditionalDebuggerFiles(runtimeId, debuggerFiles);

      return debuggerFiles.ToList();
    }

    /// <summary>
    /// Unlike the build variant, this one gathers assemblies starting from this class's own
    /// assembly.
    /// </summary>
    [NotNull]
    public static List<DebuggerFile> GetDebuggerFiles(Lifetime lifetime, [NotNull] JetRuntimeId runtimeId)
    {
      var debuggerFiles = new DebuggerFilesList();

      debuggerFiles.AddFiles(GetDebuggerAssemblies(lifetime));
      AddAdditionalDebuggerFiles(runtimeId, debuggerFiles);

      return debuggerFiles.ToList();
    }

    /// <summary>
    /// Lists debugger assemblies prepared for debugger working folder from plugin folder.
    /// Check if all debugger binaries are listed in GetExecutables()
    /// </summary>
    [Pure]
    [NotNull]
    public static List<string> GetDebuggerAssemblies(Lifetime lifetime)
    {
      return AssembliesUtil.GetAllAssemblyDependencies(lifetime, typeof(DebuggerFiles).Assembly, static _ => false, DEBUGGER_NAME, ENUMERATOR_NAME);
    }
    
    public static ICollection<string> GetExecutables()
    {
      // Four bitness tags times three suffixes times two names gives 24 names. They are ordered by
      // tag, then suffix, with the debugger before the enumerator. The first two are the bare
      // names, and later ones look like JetBrains.Debugger.Worker64c.
      var results =
        new[] { "", "32", "64", "IL" }.SelectMany(processBit => new[] { "", "c", "ac" }.Select(suffix => new { processBit, suffix })
        .SelectMany(a => new[] { DEBUGGER_NAME, ENUMERATOR_NAME }.Select(assemblyName => assemblyName + a.processBit + a.suffix)))
        .ToArray();
      return results;
    }
    
    [Pure]
    [NotNull]
    private static List<string> GetDebuggerAssembliesOnBuild(Lifetime lifetime, IEnumerable<ImmutableFileItem> binaries, ILogger logger)
    {
      return AssembliesUtil.GetAssemblyDependenciesOnBuild(lifetime, binaries, logger, ENUMERATOR_NAME, DEBUGGER_NAME);
    }
    
    private static void AddAdditionalDebuggerFiles([NotNull] JetRuntimeId runtimeId, DebuggerFilesList debuggerFiles)
    {
      // This is true only on macOS arm64 and null otherwise. It enables the extra x64 native
      // directory below and is also passed to the architecture list query.
      bool? includeNgbArm64HWConfigToRestore = runtimeId == JetRuntimeId.MacOsArm64 ? true : null;
      // An unsupported runtime throws here after the caller has already added assemblies to its
      // list, so no list is returned.
      if (!JetRuntimeId.AllSupportedRuntimeIds.Contains(runtimeId))
        throw new ArgumentException($"Not supported platform {runtimeId}", nameof(runtimeId));

      debuggerFiles.AddFiles(GetExecutables());
      
      debuggerFiles.AddFile($"{ENUMERATOR_NAME}.runtimeconfig.json");
      debuggerFiles.AddFile($"{ENUMERATOR_NAME}.deps.json");

      debuggerFiles.AddFile($"{DEBUGGER_NAME}.runtimeconfig.json");
      debuggerFiles.AddFile($"{DEBUGGER_NAME}.deps.json");

      // Windows x86 is the single runtime without native restore. It gets neither the NetCore
      // directory nor its native worker directory, and its own architecture stays in the
      // per-architecture file list below.
      var supportsNativeRestore = runtimeId != JetRuntimeId.WindowsX86;
      if (supportsNativeRestore)
      {
        debuggerFiles.AddDirectory("NetCore"); // dotnet tooling
        debuggerFiles.AddDirectory(runtimeId.GetProductNativeDir(false)); // native DebuggerWorker

        // The second test adds nothing beyond the first, because the flag is true exactly for
        // macOS arm64. That runtime also gets the macOS x64 native directory.
        if (runtimeId == JetRuntimeId.MacOsArm64 && includeNgbArm64HWConfigToRestore == true)
          debuggerFiles.AddDirectory(JetRuntimeId.MacOsX64.GetProductNativeDir(false));
      }

      // Produces one runtime id per architecture returned for the OS, keeping this runtime's
      // platform and libc.
      var rids = HabitatInfo
        .GetAllOrderedArchitecturesForOS(runtimeId.Platform, runtimeId.Architecture, includeNgbArm64HWConfigToRestore)
        .Convert(a => new JetRuntimeId(runtimeId.Platform, a, runtimeId.LinuxLibC));

      foreach (var rid in rids)
      {
        var runtimeIdHierarchy = rid.GetRuntimeIdHierarchy();
        foreach (var r in runtimeIdHierarchy)
        {
          // Adds the NuGet runtimes/<rid>/native directory for every id in each architecture's
          // hierarchy, so one architecture can contribute several directories.
          debuggerFiles.AddDirectory((RelativePath.Empty / PackagingConstants.Folders.Runtimes / r / PackagingConstants.Folders.Native).FullPath);
        }
      }

      if (supportsNativeRestore)
      {
        // With native restore, the current architecture's whole native directory is already
        // listed, so only the other architectures get individual worker files.
        rids = rids.Where(rid => rid.Architecture != runtimeId.Architecture).ToArray();
      }

      // Each entry is a native directory joined with a worker name, one per remaining architecture
      // for each of the two workers.
      debuggerFiles.AddFiles(rids.Select(x => x.GetProductNativeDir(false) / ENUMERATOR_NAME));
      debuggerFiles.AddFiles(rids.Select(x => x.GetProductNativeDir(false) / DEBUGGER_NAME));
    }

  }
}
