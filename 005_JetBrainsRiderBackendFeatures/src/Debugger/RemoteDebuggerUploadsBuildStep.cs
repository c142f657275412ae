/*
 * Builds one zip per target runtime holding the binaries a remote debugger helper needs, and hands
 * each zip out both as an installer/portable deployable and as a permanent CDN artifact. It finds
 * the package that contains DebuggerHelperHost, pulls that package and its references from the
 * inputs, and extracts their bin files. Each file is indexed under its own path and every parent
 * directory. For each of eleven runtime IDs, DebuggerHelperHost supplies the names to upload.
 * Those names are looked up in that index, and an "upload_stat" file is added before the set is
 * compressed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Install;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.BuildScript.NuGetHelpers;
using JetBrains.Application.Deploy;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Build;
using JetBrains.Build.Running;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Rider.Backend.Features.Debugger;

public static class RemoteDebuggerUploadsBuildStep
{
  [BuildStep]
  public static async Task<Tuple<IEnumerable<InstallersPortablesZipsDeployableFile>, IEnumerable<PushToMelbeTraCdnArtifact>>>
    CollectRemoteDebuggerUploadsIpz(Lifetime lifetime, InputPackage[] ipkgs,
      AllAssembliesOnEverything assemblies, IBuildTaskHost tasker, DeployedFilesNamingScheme naming, ILogger logger)
  {
    var dbgHelper = await CollectRemoteDebuggerUploads(lifetime, ipkgs, assemblies, tasker, naming, logger);
    // Each zip is wrapped twice, and ToList makes each wrapper object once rather than on every
    // enumeration.
    return Tuple.Create(
      dbgHelper.Select(x => new InstallersPortablesZipsDeployableFile(x)).ToList().AsEnumerable(),
      dbgHelper.Select(x => PushToMelbeTraCdnArtifact.CreatePermanentFile(naming, x)).ToList().AsEnumerable());
  }

  #region CollectRemoteDebuggerUploadsCore

  private static async Task<IReadOnlyCollection<ImmutableFileItem>> CollectRemoteDebuggerUploads(Lifetime lifetime,
    IEnumerable<InputPackage> ipkgs, AllAssembliesOnEverything assemblies, ITaskHost tasker,
    DeployedFilesNamingScheme naming, ILogger logger)
  {
    logger.Info("Start of collecting remote debugger uploads");

    var jbDbgHostSubplatform = assemblies.FindSubplatformByClass<DebuggerHelperHost>();
    // The subplatform must be backed by an application package; any other kind gives null here and
    // ends the build step with an exception.
    var package = (jbDbgHostSubplatform as SubplatformOnPackage)?.ApplicationPackage;
    if (package == null)
      throw new InvalidOperationException("Can't find package by class DebuggerHelperHost");

    var packageId = package.Id;
    // OnError.Throw makes a reference that can't be resolved fail the step rather than give a
    // partial set of binaries.
    var allIpkgs = ipkgs.FindPackageAndItsReferences(packageId, OnError.Throw);

    var allBinaries = await NugetHelpersShell.ExtractBinDirFilesFromPackagesAsync(lifetime, allIpkgs, tasker);
    // Because FlatItem yields each file under its path and all its ancestors, "a/b/c.dll" is
    // reachable by the keys "a/b/c.dll", "a/b" and "a". Looking up a directory key therefore
    // returns every file beneath it.
    var flatBinaries = allBinaries
      .SelectMany(FlatItem)
      .ToLookup(x => x.Item1, x => x.Item2);

    // produce zip with binaries with debugger uploads
    var deps = ImmutableArray.Create(
      ZipDebuggerUploads(lifetime, JetRuntimeId.LinuxGlibcArm64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.LinuxGlibcX64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.LinuxMuslArm64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.LinuxMuslX64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.LinuxGlibcArm, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.LinuxMuslArm, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.MacOsArm64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.MacOsX64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.WindowsArm64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.WindowsX64, allBinaries, flatBinaries, naming, logger),
      ZipDebuggerUploads(lifetime, JetRuntimeId.WindowsX86, allBinaries, flatBinaries, naming, logger)
    );

    // Each ZipDebuggerUploads call gives a one-element sequence, so this flattens to eleven
    // archives, one per runtime.
    return deps.SelectMany(x => x).ToList();
  }

  private static IEnumerable<(RelativePath, ImmutableFileItem)> FlatItem(ImmutableFileItem item)
  {
    var path = item.RelativePath;
    // The loop stops at the empty path, so the root itself never becomes a key.
    while (!path.IsEmpty)
    {
      yield return (path, item);
      path = path.Parent;
    }
  }

  private static IEnumerable<ImmutableFileItem> ZipDebuggerUploads(Lifetime lifetime, [NotNull] JetRuntimeId runtimeId,
    ImmutableArray<ImmutableFileItem> allBinaries, ILookup<RelativePath, ImmutableFileItem> flatBinaries,
    DeployedFilesNamingScheme naming, ILogger logger)
  {
    // Wrapping the single archive in an array lets the caller join all runtimes with SelectMany.
    return new[] { ZipDebuggerUploadsCore(lifetime, runtimeId, allBinaries, flatBinaries, naming, logger) };
  }

  private static ImmutableFileItem ZipDebuggerUploadsCore(Lifetime lifetime, [NotNull] JetRuntimeId runtimeId,
    ImmutableArray<ImmutableFileItem> allBinaries, ILookup<RelativePath, ImmutableFileItem> flatBinaries,
    DeployedFilesNamingScheme naming, ILogger logger)
  {
    var binariesToUpload = DebuggerHelperHost.GetRemoteDebuggerUploadListOnBuild(lifetime, allBinaries, runtimeId,
      logger);

    // A name that matches nothing adds no files and only logs a warning, so the archive is still
    // built.
    var uploadsFileItem =
      binariesToUpload.SelectMany(x => FindBinariesFiles(x, flatBinaries, logger)).ToList();

    // also upload stats file
    var stats = DebuggerHelperHost.calculateStatsOnBuild(lifetime, uploadsFileItem);
    // The stats lines are joined with "\n", ASCII-encoded and stored as "upload_stat" at the
    // archive root.
    var uploadStatFileItem = ImmutableFileItem.CreateFromStream((RelativePath)"upload_stat", stream =>
    {
      var bytes = System.Text.Encoding.ASCII.GetBytes(string.Join("\n", stats));
      stream.Write(bytes, 0, bytes.Length);
    });

    var allInCache = uploadsFileItem.Concat(uploadStatFileItem);

    // The archive name is made of company, "Rider", "RemoteDebuggerUploads", the runtime id and
    // the full marketing version, with ".zip". The runtime id keeps the eleven archives apart.
    return Compression.ZipCompress(naming
      .CompanyName().Name("Rider").Name("RemoteDebuggerUploads").Name(runtimeId.ToString()).FullMarketingVersion().Extension(".zip")
      .Render(), allInCache, logger);
  }

  private static List<ImmutableFileItem> FindBinariesFiles(string key, ILookup<RelativePath, ImmutableFileItem> binaries, ILogger logger)
  {
    // some files do not have extension
    foreach (var extension in new[] { ".dll", ".exe", "" })
    {
      // Suffixes are tried in the order ".dll", ".exe", "", and the first hit wins. For key "foo"
      // with both "foo.dll" and "foo" present, only "foo.dll" is returned. The bare key also
      // matches a directory and so yields all files under it.
      var keyWithExt = key + extension;
      var file = binaries[RelativePath.Parse(keyWithExt)].ToList();
      if (!file.IsEmpty())
        return file;
    }

    logger.Warn($"Can't find binary file(s) {key}");
    return new List<ImmutableFileItem>();
  }
  #endregion
}
