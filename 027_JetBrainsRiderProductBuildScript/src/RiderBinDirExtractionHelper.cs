/*
 * Builds the file set for Rider's bin directory from NuGet packages. The given packages are joined
 * by symbol packages (only when the mode assertion is on) and by packages found for Mono native
 * images. Files are extracted from that combined list, and each emitter then adds its own files
 * for the same list.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.PreCompile.ManagedProjectsStuffing.DevKit.Modes;
using JetBrains.Application.BuildScript.Install;
using JetBrains.Build.Running;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Rider.Product.BuildScript;

public static class RiderBinDirExtractionHelper
{
  public static async Task<ImmutableArray<ImmutableFileItem>> ExtractFilesFromNugetsForBinDirAsync([NotNull, ItemNotNull] IReadOnlyCollection<IJetNugetPackage> nupkgsWithBins, Lifetime lifetime, [NotNull, ItemNotNull] InputPackage[] inputPackages, [NotNull] IBuildTaskHost tasker, [NotNull] IAddFilesToDeploymentPackagings[] emitters, [NotNull] IsModeAssert isModeAssert, [NotNull] ILogger logger)
  {
    // Copying into a new list keeps the caller's collection unchanged. The order is bin packages,
    // then symbol packages, then native-image packages.
    var nupkgsAllForExtraction = new List<IJetNugetPackage>(nupkgsWithBins);
    nupkgsAllForExtraction.AddRange(await GetSymbolPackagesIfNeededAsync(lifetime, nupkgsWithBins, isModeAssert, inputPackages, tasker));
    // The native-image search is keyed to Mono and the running OS runtime id, so the result
    // depends on the machine running the build.
    nupkgsAllForExtraction.AddRange(NugetHelpers.FindPackagesWithNativeImages(nupkgsWithBins, inputPackages.Select(hp => hp.Package), (JetClrImplementation.Mono, JetRuntimeId.OSRuntimeId)));
    ImmutableArray<ImmutableFileItem> filesExtracted = await JetBrains.Application.BuildScript.NuGetHelpers.NugetHelpersShell.ExtractBinDirFilesFromPackagesAsync(lifetime, nupkgsAllForExtraction, tasker);

    // Emitters receive the full extended list, not just nupkgsWithBins.
    List<ImmutableFileItem> addedFiles = await emitters.AddFilesAsync(lifetime, nupkgsAllForExtraction, logger);
    // Extracted files come first. The immutable AddRange returns a new array.
    return filesExtracted.AddRange(addedFiles);
  }

  /// <summary>
  /// When the mode is off, this returns a shared empty list, so the caller's AddRange adds nothing.
  /// </summary>
  [ItemNotNull]
  private static async Task<IReadOnlyCollection<IJetNugetPackage>> GetSymbolPackagesIfNeededAsync(Lifetime lifetime, [ItemNotNull] IReadOnlyCollection<IJetNugetPackage> nupkgsWithBins, IsModeAssert isModeAssert, [NotNull, ItemNotNull] InputPackage[] inputPackages, IBuildTaskHost tasker)
  {
    // Not required in the assembly package for the standalone Rider (on-demand download via Rider component infrastructure), just include in the developer build
    return isModeAssert.IsOn
      ? await JetBrains.Application.BuildScript.NuGetHelpers.NugetHelpersShell.FindPackagesWithManagedSymbolsAsync(lifetime, nupkgsWithBins, inputPackages.Select(hp => hp.Package), tasker)
      : EmptyList<IJetNugetPackage>.Instance;
  }
}
