/*
 * Splits the packages of a Rider build into per-runtime groups for the main product, bundled
 * plugins and bundled tools, then merges groups that are identical on every runtime. For each
 * runtime id it first takes the package closure of the subplatform that contains this class; every
 * plugin and tool closure is then reduced by that main set. Plugin packages are grouped by the
 * exact set of plugins that need them, so a package used by several plugins goes into its own
 * shared group. Tool closures also drop every plugin-owned package. The merge step collapses an
 * owner group whose packages match across all seen runtimes into one artifact without a runtime,
 * and logs the single-owner and shared groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.NuGetHelpers;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.Components;
using JetBrains.Build;
using JetBrains.Rider.Backend.Install;
using JetBrains.Util;
using JetBrains.Util.Special;
using JetBrains.Util.Storage.Packages;
using JetBrains.Util.Storage.Packages.NugetHelpers;


namespace JetBrains.Rider.Product.Installer
{
  public static class RiderBundledProductTasks
  {
    /// <summary>
    /// Grouping key for the set of products that own a package. Owners are sorted at construction,
    /// so equality, hashing and ordering depend only on membership: owners given as {B, A} and {A,
    /// B} both become [A, B] and land in the same group.
    /// </summary>
    private class OwnershipSet : IEquatable<OwnershipSet>, IComparable<OwnershipSet>
    {
      public readonly RiderBundledProductArtifact[] OwnersSorted;

      public OwnershipSet([NotNull] IEnumerable<RiderBundledProductArtifact> owners)
      {
        if (owners == null) throw new ArgumentNullException(nameof(owners));
        OwnersSorted = owners.OrderBy().ToArray();
      }

      public bool Equals(OwnershipSet other)
      {
        if (ReferenceEquals(null, other)) return false;
        if (ReferenceEquals(this, other)) return true;
        return ArrayUtil.ArrayEqualityComparer<RiderBundledProductArtifact>.Default.Equals(OwnersSorted, other.OwnersSorted);
      }

      public override bool Equals(object obj)
      {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((OwnershipSet)obj);
      }

      public override int GetHashCode()
      {
        if (OwnersSorted == null) return 0;
        return ArrayUtil.ArrayEqualityComparer<RiderBundledProductArtifact>.Default.GetHashCode(OwnersSorted);
      }

      public static bool operator ==(OwnershipSet left, OwnershipSet right) => Equals(left, right);
      
      public static bool operator !=(OwnershipSet left, OwnershipSet right) => !Equals(left, right);

      public override string ToString() => OwnersSorted.QuoteListIfNeeded().ToString();

      int IComparable<OwnershipSet>.CompareTo(OwnershipSet other)
      {
        // A null set orders before any non-null set.
        if (other == null) return 1;
        return ArrayUtil.ArrayEqualityComparer<RiderBundledProductArtifact>.Default.Compare(OwnersSorted, other.OwnersSorted);
      }
    }

    /// <summary>
    /// Returns the mergeable plugin and tool artifacts for all runtimes plus one main-product
    /// artifact per runtime. If the subplatform holding this class cannot be found, both arrays are
    /// empty and nothing is collected.
    /// </summary>
    private static Tuple<MergeableRiderBundledProductsPackagesArtifact[], RiderProductPackagesBaseArtifact[]> ShuffleBundledProductsPackages(
      InputPackage[] inputPackages, RiderBundledProductArtifact[] bundleds, AllAssembliesOnEverything allass, ILogger logger, JetRuntimeId[] rids,
      Optional<InstallTimeAllowAlienRidSpecificPackagesMissing> alienRidArtifact)
    {
      logger.Verbose($"{nameof(ShuffleBundledProductsPackages)} input packages: {inputPackages.Select(x => x.GetPackageIdentity()).QuoteSetIfNeeded()}.");
      
      // The lookup reports its failure only at verbose level; a null name then ends the method
      // early.
      var mainSubplatformName = AllAssembilesEx.TryFindSubplatformByClass(typeof(RiderBundledProductTasks), allass.Subplatforms, OnError.Verbose(logger, null, false))?.Name;
      if (mainSubplatformName == null) return Tuple.Create(EmptyArray.GetInstance<MergeableRiderBundledProductsPackagesArtifact>(), EmptyArray.GetInstance<RiderProductPackagesBaseArtifact>());
      
      // Main packages are computed eagerly for every runtime first, because each plugin and tool
      // closure below subtracts them.
      var mainPackages =
        rids.Select(rid =>
          {
            logger.Info($"Collecting related packages for subplatform {mainSubplatformName} ({nameof(Rider)}) for {rid}");
            var pkgsMain = GetRelatedPackages(inputPackages, mainSubplatformName, rid, logger, alienRidArtifact);
            logger.Info($"Collected related packages for {mainSubplatformName} for {rid}: {pkgsMain.QuoteSetIfNeeded()}.");
            return new RiderProductPackagesBaseArtifact(pkgsMain.ToImmutableHashSet(), rid);
          })
          .ToArray();
      
      logger.Info($"Considering products for shipping as bundled plugins: {bundleds.QuoteSetIfNeeded()}.");

      var finalMergeableResults =
        rids.SelectMany(rid => {
            // Single throws if the rids array holds a runtime more than once, since mainPackages
            // would then hold duplicates.
            var pkgsMain = mainPackages.Single(x => x.RuntimeId == rid).PackageIdentities;
            var relatedPackagesSum =
              bundleds.Where(bundled => bundled.AllowCommonPluginFiles).Select(bundled =>
                {
                  var bundledRelated = new BundledRelatedPackages { Product = bundled };
                  // A failure for one product is logged and replaced by an empty set, so the other
                  // products are still collected.
                  try {
                    logger.Info($"Collecting related packages for bundled plugin {bundled} for {rid}.");
                    bundledRelated.Packages = GetRelatedPackages(inputPackages, bundled.SubplatformName, rid, logger, alienRidArtifact);
                    // GetRelatedPackages returns a new set on each call, so removing the main
                    // packages in place touches no other product's set.
                    bundledRelated.Packages.ExceptWith(pkgsMain);
                    logger.Info($"Collected related packages for bundled plugin {bundled} for {rid}, except for main product's: {bundledRelated.Packages.QuoteSetIfNeeded()}.");
                  } catch (Exception ex) {
                    logger.Error(ex, $"Failed to collect related packages for bundled product {bundled} for {rid}.");
                    bundledRelated.Packages = new JetHashSet<JetPackageIdentity>();
                  }
                  return bundledRelated;
                });

            // Inverts product-to-packages into package-to-owners. Add returns false only when the
            // same package and product pair is already present; that is logged as an assertion and
            // processing continues.
            var mapPackageToOwner = new OneToSetMap<JetPackageIdentity, RiderBundledProductArtifact>();
            foreach (var bundledRelatedPackages in relatedPackagesSum)
              foreach (var package in bundledRelatedPackages.Packages)
                if (!mapPackageToOwner.Add(package, bundledRelatedPackages.Product))
                  logger.LogAssertion($"Unexpectedly, package {package.QuoteIfNeeded()} has been owned by {bundledRelatedPackages.Product.QuoteIfNeeded()} multiple times.");

            // Example: plugin A needs {p1, p2} and plugin B needs {p2, p3}. Then p1 maps to {A},
            // p2 to {A, B} and p3 to {B}, giving three artifacts, with p2 extracted into the
            // shared {A, B} artifact.
            var mapOwnersToPackages = new OneToListMap<OwnershipSet, JetPackageIdentity>();
            foreach (var kvp in mapPackageToOwner)
              mapOwnersToPackages.Add(new OwnershipSet(kvp.Value), kvp.Key);

            var sharedResults =
              mapOwnersToPackages.Select(ownedpkgs =>
                new MergeableRiderBundledProductsPackagesArtifact(ownedpkgs.Key.OwnersSorted.ToImmutableArray(), ownedpkgs.Value.ToImmutableHashSet(), rid));

            // Each tool gets its own artifact. Its closure excludes main packages and every
            // plugin-owned package, so a tool never repeats a package already shipped elsewhere.
            var toolResults =
              bundleds.Where(bundled => !bundled.AllowCommonPluginFiles).Select(tool =>
                {
                  logger.Info($"Collecting related packages for bundled tool {tool.ProductName} for {rid}.");
                  var related = GetRelatedPackages(inputPackages, tool.SubplatformName, rid, logger, alienRidArtifact);
                  related.ExceptWith(pkgsMain);
                  related.ExceptWith(mapPackageToOwner.Keys);
                  logger.Info($"Collected related packages for bundled tool {tool.ProductName} for {rid}: {related.QuoteSetIfNeeded()}.");
                  return new MergeableRiderBundledProductsPackagesArtifact(ImmutableArray.Create(tool), related.ToImmutableHashSet(), rid);
                });

            return sharedResults.Concat(toolResults);
          });

      // The SelectMany is lazy; ToArray here runs all plugin and tool collection and its logging,
      // while mapPackageToOwner is filled before any tool closure is enumerated.
      return Tuple.Create(finalMergeableResults.ToArray(), mainPackages);
    }
    
    /// <summary>
    /// Pairs a bundled product with its package set; Packages is assigned on both the success and
    /// the failure path.
    /// </summary>
    private struct BundledRelatedPackages
    {
      public JetHashSet<JetPackageIdentity> Packages;
      public RiderBundledProductArtifact Product;
    }

    /// <summary>
    /// Collects the closure of the subplatform's package id (built with the "JetBrains" prefix) and
    /// its references for one runtime. The result is a new hash set of identities that callers
    /// mutate.
    /// </summary>
    private static JetHashSet<JetPackageIdentity> GetRelatedPackages(
      InputPackage[] inputPackages, SubplatformName name, JetRuntimeId rid, ILogger logger, Optional<InstallTimeAllowAlienRidSpecificPackagesMissing> alienRidArtifact)
    {
      return inputPackages.FindPackagesAndTheirReferencesForJetRuntimeIds(new[] { AllAssembliesLocator.GetSubplatformPackageId(name, "JetBrains") },
          new[] { rid }, CreateMissingForeignRidOnError(logger, alienRidArtifact))
        .Select(x => x.GetPackageIdentity()).ToJetHashSet();
    }

    /// <summary>
    /// Without a native RID in the optional artifact, every error is logged as an error. With one,
    /// a missing package whose id names another RID is logged at info level and skipped. A missing
    /// package for the native RID, or any other error, is still logged as an error.
    /// </summary>
    private static OnError CreateMissingForeignRidOnError(ILogger logger, Optional<InstallTimeAllowAlienRidSpecificPackagesMissing> artifact)
    {
      var nativerid = artifact.CanBeNull?.NativeRid;
      if (nativerid == null)
        return OnError.Error(logger);
      
      // We'd ignore all other rids, but this one is a must.
      return new OnError(
        "AllowMissingForeignRid",
        ex => {
          if (ex is PackageNotFoundException pnfex) {
            // Ids that yield no RID fall through to the error below.
            var rid = TryExtractBundledPackageRid(pnfex.PackageId);
            if (rid != null) {
              if (rid != nativerid) {
                logger.Info($"Ignoring missing foreign RID package {pnfex.PackageId} requested as {pnfex.Origin}. We are only expecting RID {nativerid}, and that's RID {rid}. {ex.FullMessage()}");
                return;
              }
              // Attaches the native RID to the exception data before it is logged as an error.
              ex.WithData(nameof(InstallTimeAllowAlienRidSpecificPackagesMissing), nativerid, nativerid => $"We'd ignore all other rids, but this one ({nativerid}) is a must.");
            }
          }
          logger.Error(ex);
        },
        false);
    }
    
    [CanBeNull]
    internal static JetRuntimeId TryExtractBundledPackageRid(string packageId)
    {
      // Ids with fewer than three dot-separated segments are never treated as RID-specific. The
      // last segment is tried first and then the one before it, so a RID followed by one more
      // segment is also found.
      var range = packageId.Split('.');

      if (range.Count() < 3) return null; // At least `{ internal, id, rid-glibc-x64 }`.

      // If it's truly RID-specific package, its last two parts will be RID-specific.
      if (JetRuntimeId.TryParse(range[range.Count()-1].ToString(), out var rid)) return rid;
      if (JetRuntimeId.TryParse(range[range.Count()-2].ToString(), out rid)) return rid;
      return null;
    }

    /// <summary>
    /// Build step that fixes the six target runtimes (Linux glibc, macOS and Windows, each on Arm64
    /// and x64) and converts the results into the artifact types it declares.
    /// </summary>
    [BuildStep]
    public static Tuple<MergeableRiderBundledProductsPackagesArtifact[], RiderProductPackagesArtifact[]> ShuffleBundledProductsPackages(InputPackage[] inputPackages,
      RiderBundledProductArtifact[] bundleds, AllAssembliesOnEverything allass, Optional<InstallTimeAllowAlienRidSpecificPackagesMissing> alienRidArtifact, ILogger logger)
    {
      var (mergeables, mains) = ShuffleBundledProductsPackages(
        inputPackages, bundleds, allass, logger,
        new[]
        {
          JetRuntimeId.LinuxGlibcArm64, JetRuntimeId.LinuxGlibcX64,
          JetRuntimeId.MacOsArm64, JetRuntimeId.MacOsX64,
          JetRuntimeId.WindowsArm64, JetRuntimeId.WindowsX64,
        },
        alienRidArtifact);
      
      // To make function compatible with [BuildStep], we need to plop out the same types.
      var mergeableArtifacts = mergeables.Select(x => new MergeableRiderBundledProductsPackagesArtifact(x.OwnersSorted, x.PackageIdentities, x.RuntimeId)).ToArray();
      // Base main-product artifacts are converted to the derived artifact type with the same
      // packages and runtime.
      var mainArtifacts = mains.Select(x => new RiderProductPackagesArtifact(x.PackageIdentities, x.RuntimeId)).ToArray();

      return Tuple.Create(mergeableArtifacts, mainArtifacts);
    }
    
    /// <summary>
    /// Build step that groups mergeable artifacts by equal owner arrays across runtimes and emits
    /// either one runtime-neutral artifact or one artifact per runtime for each group.
    /// </summary>
    [BuildStep]
    public static RiderBundledProductsPackagesArtifact[] MergeRuntimeSpecificBundledProductsPackages(
      MergeableRiderBundledProductsPackagesArtifact[] bundledPackages, ILogger logger)
    {
      // The sorted set of every runtime seen in the input; a group counts as present everywhere
      // only if its runtimes match this list exactly.
      var riderRuntimeIds = bundledPackages.Select(x => x.RuntimeId).Distinct().OrderBy().ToArray();
      var packagesMap =
        bundledPackages.GroupBy(x => x.OwnersSorted, ArrayUtil.ArrayEqualityComparer<RiderBundledProductArtifact>.Default)
          .SelectMany(g =>
            {
              var ownedpkgs = g.ToArray();
              logger.Info($"Merging runtime-specific bundled packages with the same content for product{(ownedpkgs[0].OwnersSorted.IsSingle() ? "" : "s")} {ownedpkgs[0].OwnersSorted.QuoteListIfNeeded()}.");

              // Eg. dotnet product artifacts (like "oop logic") may have different packages (plugin assemblies) in each RID;
              //     so the comparison by content is void there.
              if (ownedpkgs.Select(x => x.RuntimeId).OrderBy().SequenceEqual(riderRuntimeIds))
              {
                var ownedpkgsFirst = ownedpkgs[0];
                // Package contents are compared in enumeration order against the first runtime's
                // artifact.
                if (ownedpkgs.Skip(1).All(x => x.PackageIdentities.SequenceEqual(ownedpkgsFirst.PackageIdentities)))
                {
                  // A null runtime id marks an artifact valid for all runtimes. Example: owner [A]
                  // with equal packages on all six runtimes yields one artifact; if one runtime
                  // differs, all six are kept.
                  return new[] { new RiderBundledProductsPackagesArtifact(ownedpkgsFirst.OwnersSorted, ownedpkgsFirst.PackageIdentities, null) };
                }
              }

              return ownedpkgs.Select(x => new RiderBundledProductsPackagesArtifact(x.OwnersSorted, x.PackageIdentities, x.RuntimeId));
            });

      var ret = packagesMap.ToArray();
      ReportPluginsSet(ret, logger);
      return ret;
    }

    /// <summary>
    /// Logs artifacts with exactly one owner as end-user plugins and those with more than one as
    /// shared supplementary plugins; the runtime is shown only when it is not null.
    /// </summary>
    private static void ReportPluginsSet(RiderBundledProductsPackagesArtifact[] packagesMap, ILogger logger)
    {
      var bundledPackages = packagesMap.Where(pkgs => pkgs.OwnersSorted.IsSingle()).ToList();
      
      logger.Info($"Got {bundledPackages.Count:N0} end-user bundled plugins.");
      foreach (var pkgs in bundledPackages) logger.Info($"Got end-user bundled plugin for product {pkgs.OwnersSorted.QuoteListIfNeeded()}{(pkgs.RuntimeId is {} rid ? $" for {rid}" : "")} with unique packages {pkgs.PackageIdentities.QuoteSetIfNeeded()}.");

      var sharedPackages = packagesMap.Where(pkgs => pkgs.OwnersSorted.HasMultiple()).ToList();
      logger.Info($"Got {sharedPackages.Count:N0} supplementary bundled plugins with extracted shared packages.");
      foreach (var pkgs in sharedPackages) logger.Info($"Got supplementary bundled plugin with extracted shared packages for products {pkgs.OwnersSorted.QuoteListIfNeeded()}{(pkgs.RuntimeId is {} rid ? $" for {rid}" : "")} holding {pkgs.PackageIdentities.QuoteSetIfNeeded()}.");
    }
  }
}
