/*
 * Turns an evaluated MSBuild project into the data a NuGet restore needs: a PackageSpec with
 * restore metadata, a flat list of package references, and the package versions already resolved.
 * Build loops over every evaluation in the project, turning each one into a per-framework
 * TargetFrameworkInformation and a metadata entry. While it loops, it gathers runtime ids,
 * fallback folders and counts of how Version metadata is written. After the loop it assembles the
 * spec, and for .NET Core projects it serializes the spec to project.packagespec.json under the
 * restore output path, reporting whether that file's content changed. If anything throws, the
 * exception is logged and partial results are returned instead. The only state shared across calls
 * is myPackageSpecCounter, which numbers the extra dump files written under the TimeMachine
 * strategy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Collections;
using JetBrains.Platform.MsBuildHost;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using JetBrains.ProjectModel.ProjectsHost.Utils;
using JetBrains.ProjectModel.Properties.Common;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;
using Newtonsoft.Json;
using NuGet.Commands;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.Frameworks;
using NuGet.LibraryModel;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;
using NuGet.ProjectModel;
using NuGet.RuntimeModel;
using NuGet.Versioning;
using ILogger = JetBrains.Util.ILogger;

namespace JetBrains.Rider.Backend.Features.NuGet.Cache
{
  /// <summary>
  /// Keeps its injected services in read-only fields; myPackageSpecCounter is the only field that
  /// changes after construction.
  /// </summary>
  [SolutionInstanceComponent]
  public class RiderNuGetMsBuildProjectDataBuilder
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly NuGetOptionsProvider myOptions;
    [NotNull] private readonly NuGetConfigManager myConfigManager;
    [NotNull] private readonly RiderSolutionToolset mySolutionToolset;
    [NotNull] private readonly RiderNuGetRestoreOutputPathResolver myRestoreOutputPathResolver;

    /// <summary>
    /// Compared with explicit PackageReference names, with the reference-assembly path property,
    /// and with the first segment of PackageDependencies items.
    /// </summary>
    private const string ReferenceAssembliesPackageName = "Microsoft.NETFramework.ReferenceAssemblies";

    public RiderNuGetMsBuildProjectDataBuilder([NotNull] ILogger logger,
      [NotNull] NuGetOptionsProvider options,
      [NotNull] NuGetConfigManager configManager,
      [NotNull] RiderSolutionToolset solutionToolset,
      [NotNull] RiderNuGetRestoreOutputPathResolver restoreOutputPathResolver)
    {
      myLogger = logger;
      myOptions = options;
      myConfigManager = configManager;
      mySolutionToolset = solutionToolset;
      myRestoreOutputPathResolver = restoreOutputPathResolver;
    }

    /// <summary>
    /// Only the SDK major version is kept, and 0 when there is no toolset or SDK. Build then
    /// disables fallback folders for 1 and sets TargetAlias for 5 or more.
    /// </summary>
    private int GetDotNetCoreSdkVersion()
    {
      return mySolutionToolset.GetDotNetCoreToolset()?.Sdk?.Version.Major ?? 0;
    }

    /// <summary>
    /// Increments only when the TimeMachine dump strategy is active and is never reset, so the
    /// numbering runs across all projects this instance builds.
    /// </summary>
    private int myPackageSpecCounter = 0;

    public RiderNuGetMsBuildProjectData Build([NotNull] MsBuildProject msBuildProject)
    {
      // These collections sit outside the try so the catch block can still return whatever was
      // gathered before a failure.
      var packageReferences = new List<BuildIntegratedPackageReference>();
      var targetFrameworks = new List<TargetFrameworkInformation>();
      var frameworksMetadata = new List<ProjectRestoreMetadataFrameworkInfo>();
      var runtimeIds = new HashSet<string>();
      var fallbackFolders = new List<FileSystemPath>();
      var packageVersions = new Dictionary<string, NuGetVersion>();
      // These count PackageReference Version metadata defined in the project file itself, split
      // into attribute form and child-element form; GetVersionStoreStrategy compares the two
      // counts.
      var attributeVersionsElements = 0;
      var elementVersionsElements = 0;
      try
      {
        var dotNetCoreSdkVersion = GetDotNetCoreSdkVersion();
        var effectiveConfig = myConfigManager.EffectiveConfig.Value.Valid;
        // Fallback folders from the effective config come first; each evaluation appends its own
        // folders, and duplicates are removed after the loop.
        fallbackFolders.AddRange(effectiveConfig.GetPathContextSafe().FallbackPackageFolders.Select(it => FileSystemPath.Parse(it)));

        // A .vcxproj gets null rather than an empty result, so callers have to handle null.
        if (IsVcxProj(msBuildProject.ProjectMark.Location.FullPath))
          // We don't want to create PackageSpec for unsupported project.
          return null;

        var rdProjectDescription = msBuildProject.RdProjectDescription;
        var projectNames = new List<string>();
        // Each evaluation is handled on its own. One whose framework can't be determined is
        // skipped entirely, so it contributes no references, runtime ids, fallback folders or
        // resolved versions.
        foreach (var rdProject in msBuildProject.RdProjects)
        {
          // Central PackageVersion items are keyed without regard to case. Items with an empty
          // Version are ignored, and a later item with the same id overwrites an earlier one.
          var pkgVersions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
          foreach (var pkgVersion in rdProject.GetItems("PackageVersion"))
          {
            var tfmv = pkgVersion.GetMetadataValue("Version");
            if (!tfmv.IsNullOrEmpty())
            {
              pkgVersions[pkgVersion.EvaluatedInclude] = tfmv;
            }
          }

          var nuGetFramework = GetNuGetFramework(dotNetCoreSdkVersion, rdProject, rdProjectDescription.FullPath);
          if (nuGetFramework == null) continue;
          var projectLibraryDependencies = new List<LibraryDependency>();
          foreach (var item in rdProject.GetItems("PackageReference"))
          {
            // Only metadata that is present and comes from the project file counts toward the
            // version-style statistics; imported items are left out.
            var versionNode = item.GetMetadataIgnoreCase("Version");
            if (versionNode != null && item.IsFromProjectFile())
            {
              if (versionNode.ExpressedAsAttribute)
              {
                attributeVersionsElements++;
              }
              else
              {
                elementVersionsElements++;
              }
            }
            var id = item.EvaluatedInclude;
            // The central version is used only when the reference has no Version of its own and a
            // PackageVersion entry exists. Example: Include="Foo" plus PackageVersion Foo=1.2.3
            // gives "1.2.3" and VersionCentrallyManaged true; Version="2.0" gives "2.0" and false;
            // with neither, the version is an empty string.
            var centralVersionRequest = string.IsNullOrEmpty(versionNode?.EvaluatedValue)
                                        && pkgVersions.GetValueSafe(id)!=null;
            var version = centralVersionRequest
                          ? pkgVersions.GetValueSafe(id)
                          : versionNode?.EvaluatedValue ?? string.Empty;
            var versionRange = Utils.VersionRangeSafeParse(version);

            // This PackageDependency serves only to carry the id and parsed range into the
            // LibraryRange below.
            var libraryDependency = new PackageDependency(id, versionRange);
            var generatePathProperty = item.GetMetadataValue("GeneratePathProperty");

            var updatedLibraryDependency = new LibraryDependency
            {
              IncludeType = LibraryIncludeFlags.All,
              LibraryRange = new LibraryRange(libraryDependency.Id,
                libraryDependency.VersionRange,
                LibraryDependencyTarget.Package),
              GeneratePathProperty = MSBuildStringUtility.IsTrue(generatePathProperty),
              VersionCentrallyManaged = centralVersionRequest
            };

            // For assets info
            var aliases = ProjectReferencePropertiesUtils.GetAliases(item);
            // Aliases are set only when the metadata is non-empty, so the dependency keeps its
            // default otherwise.
            if (!string.IsNullOrEmpty(aliases))
            {
              updatedLibraryDependency.Aliases = aliases;
            }
            // Reads IncludeAssets, ExcludeAssets and PrivateAssets from the item; the two
            // framework packages named in ApplyIncludeFlags always get PrivateAssets All.
            ApplyIncludeFlags(item, updatedLibraryDependency);

            var isImplicitlyDefinedItem = item.GetMetadataValue("IsImplicitlyDefined");
            // References added implicitly (IsImplicitlyDefined true) are marked AutoReferenced.
            updatedLibraryDependency.AutoReferenced = MSBuildStringUtility.IsTrue(isImplicitlyDefinedItem);

            // NoWarn metadata is parsed into NuGet log codes and added to this dependency only.
            foreach (var nuGetLogCode in MSBuildStringUtility.GetNuGetLogCodes(item.GetMetadataValue("NoWarn")))
            {
              updatedLibraryDependency.NoWarn.Add(nuGetLogCode);
            }

            projectLibraryDependencies.Add(updatedLibraryDependency);

            // The flat list returned to callers pairs each reference with its framework, so a
            // package referenced in two evaluations appears twice.
            var packageReference = new BuildIntegratedPackageReference(updatedLibraryDependency, nuGetFramework);
            packageReferences.Add(packageReference);
          }

          // The reference-assembly package is added only if it isn't referenced explicitly. When
          // the reference-assembly paths property mentions it and a latest version is known, that
          // version is used; otherwise versions come from PackageDependencies items.
          if (projectLibraryDependencies.All(x => x.LibraryRange.Name != ReferenceAssembliesPackageName))
          {
            var referenceAssembliesPaths = rdProject.GetPropertyValue("_FullFrameworkReferenceAssemblyPaths");
            var referenceAssembliesLatestVersion =
              rdProject.GetPropertyValue("MicrosoftNETFrameworkReferenceAssembliesLatestPackageVersion");
            if (referenceAssembliesPaths.IndexOf(ReferenceAssembliesPackageName,
                  StringComparison.OrdinalIgnoreCase) > -1 &&
                referenceAssembliesLatestVersion.IsNotEmpty())
            {
              var libraryDependency = CreateReferenceAssembliesLibraryDependency(referenceAssembliesLatestVersion);
              projectLibraryDependencies.Add(libraryDependency);
            }
            else
            {
              foreach (var item in rdProject.GetItems("PackageDependencies"))
              {
                // An include of "Microsoft.NETFramework.ReferenceAssemblies/1.0.0" splits into the
                // name and "1.0.0". Includes with any other number of segments, or a name that
                // differs even in case, are ignored.
                var split = item.EvaluatedInclude.Split('/');
                if (split.Length == 2 && split[0] == ReferenceAssembliesPackageName)
                {
                  var libraryDependency = CreateReferenceAssembliesLibraryDependency(split[1]);
                  projectLibraryDependencies.Add(libraryDependency);
                }
              }
            }
          }

          // ProjectReference items for which IsFromEvaluation is true are excluded before
          // duplicates are merged.
          var mergedItems = MsBuildProjectItemMerger.MergeTheSameItems(rdProject
            .GetItems("ProjectReference")
            .Where(item => !item.IsFromEvaluation()).ToArray());
          var projectReferences = new List<ProjectRestoreReference>();
          foreach (var item in mergedItems)
          {
            // Only an explicit ReferenceOutputAssembly of false skips a reference; a missing or
            // true value keeps it.
            if (item.GetMetadataBoolValue("ReferenceOutputAssembly")==false) continue;
            var projectFileLocation = FileSystemPath.Parse(msBuildProject.RdProjectDescription.Directory);
            var evaluatedInclude = FileSystemPath.TryParse(item.EvaluatedInclude);
            // Relative includes are resolved against the project's directory; absolute ones are
            // kept as they are.
            var projectRelativePath = evaluatedInclude.AsRelative();
            if (projectRelativePath != null)
            {
              evaluatedInclude = projectFileLocation.Combine(projectRelativePath);
            }
            // Project references to .vcxproj files are skipped, matching how Build refuses such
            // projects itself.
            if (IsVcxProj(evaluatedInclude.FullPath)) continue;
            // The prepared path serves as both path and unique name, the same way this project's
            // own ProjectPath and ProjectUniqueName are set further down.
            var projectPath = Utils.PrepareNugetPath(evaluatedInclude);
            var projectReference = new ProjectRestoreReference
            {
              ProjectPath = projectPath,
              ProjectUniqueName = projectPath
            };
            // AssetInfo
            ApplyIncludeFlags(item, projectReference);
            projectReferences.Add(projectReference);
          }

          // Both fallback properties are split on ';' and parsed. Entries whose parse yields null
          // are dropped, so one bad entry doesn't discard the rest.
          var packageTargetFallbacks = NiceSplit(rdProject.GetPropertyValue("PackageTargetFallback"))
              .Select(Utils.NuGetFrameworkSafeParse)
              .WhereNotNull()
              .ToList();
          var assetTargetFallbacks = NiceSplit(rdProject.GetPropertyValue("AssetTargetFallback"))
              .Select(Utils.NuGetFrameworkSafeParse)
              .WhereNotNull()
              .ToList();

          // Imports start as the PackageTargetFallback list; ApplyFramework below then receives
          // both fallback lists for this framework.
          var targetFrameworkInformation = new TargetFrameworkInformation
          {
            FrameworkName = nuGetFramework,
            Dependencies = projectLibraryDependencies,
            Imports = packageTargetFallbacks,
          };

          // Every central PackageVersion is copied into this framework, whether or not any
          // PackageReference uses it.
          foreach (var (id, version) in pkgVersions)
          {
            targetFrameworkInformation
              .CentralPackageVersions[id] = new CentralPackageVersion(id, Utils.VersionRangeSafeParse(version));
          }

          // TargetAlias is set only for SDK major version 5 or later, and stays null when the
          // TargetFramework property is absent.
          if (dotNetCoreSdkVersion >= 5)
            targetFrameworkInformation.TargetAlias = rdProject.GetPropertyValueOrNull("TargetFramework");

          var runtimeIdentifierGraphPath = rdProject.GetPropertyValue("RuntimeIdentifierGraphPath");
          if (!string.IsNullOrWhiteSpace(runtimeIdentifierGraphPath))
          {
            targetFrameworkInformation.RuntimeIdentifierGraphPath = runtimeIdentifierGraphPath;
          }

          // Package downloads
          AddPackageDownloads(targetFrameworkInformation, rdProject);

          // Framework references
          AddFrameworkReferences(targetFrameworkInformation, rdProject);

          AssetTargetFallbackUtility.ApplyFramework(targetFrameworkInformation,
            packageTargetFallbacks,
            assetTargetFallbacks);

          targetFrameworks.Add(targetFrameworkInformation);

          var metadataFrameworkInformation = new ProjectRestoreMetadataFrameworkInfo
          {
            FrameworkName = nuGetFramework,
            ProjectReferences = projectReferences
          };
          if (dotNetCoreSdkVersion >= 5)
            metadataFrameworkInformation.TargetAlias = rdProject.GetPropertyValueOrNull("TargetFramework");

          frameworksMetadata.Add(metadataFrameworkInformation);

          // Runtime ids from all evaluations go into one set, so an id declared in several
          // frameworks ends up once in the runtime graph.
          var runtimeIdentifier = rdProject.GetPropertyValueIgnoreCase("RuntimeIdentifier");
          var runtimeIdentifiers = rdProject.GetPropertyValueIgnoreCase("RuntimeIdentifiers");
          if (!runtimeIdentifier.IsNullOrEmpty())
          {
            runtimeIds.Add(runtimeIdentifier);
          }

          if (!runtimeIdentifiers.IsNullOrEmpty())
          {
            foreach (var item in runtimeIdentifiers.Split(';'))
            {
              runtimeIds.Add(item);
            }
          }

          // Both project-level fallback folder properties are trimmed and split the same way as
          // the fallback frameworks before being appended.
          fallbackFolders.AddRange(NiceSplit(rdProject.GetPropertyValue("RestoreFallbackFolders"))
            .Select(it => FileSystemPath.Parse(it)));

          fallbackFolders.AddRange(NiceSplit(rdProject.GetPropertyValue("RestoreAdditionalProjectFallbackFolders"))
            .Select(it => FileSystemPath.Parse(it)));

          var targetFramework = rdProject.GetProperty("TargetFramework");

          // The original framework name is the trimmed TargetFramework property; when that is
          // empty, the parsed framework's short folder name is used.
          if (targetFramework != null && !string.IsNullOrEmpty(targetFramework.EvaluatedValue))
          {
            projectNames.Add(targetFramework.EvaluatedValue.Trim());
          }
          else
          {
            projectNames.Add(nuGetFramework.GetShortFolderName());
          }

          // Versions the build actually resolved are recorded per package id. A later evaluation
          // overwrites an earlier one, and entries with a missing or unparsable version are
          // ignored.
          foreach (var tmpItem in rdProject.GetItems("ResolvedCompileFileDefinitions"))
          {
            var nuGetPackageId = tmpItem.GetMetadataValue("NuGetPackageId");
            var packageVersion = tmpItem.GetMetadataValue("NuGetPackageVersion");
            if (!string.IsNullOrEmpty(nuGetPackageId)
                && !string.IsNullOrEmpty(packageVersion)
                && NuGetVersion.TryParse(packageVersion, out var packageVersionValue))
            {
              packageVersions[nuGetPackageId] = packageVersionValue;
            }
          }
        } // projects cycle

        var packageVersionString = rdProjectDescription.GetPropertyValue("PackageVersion");
        var versionString = rdProjectDescription.GetPropertyValue("Version");
        // PackageVersion wins over Version. Example: PackageVersion empty and Version "1.0.0"
        // gives 1.0.0.
        var projectVersion = Utils.NuGetVersionSafeParse(string.IsNullOrEmpty(packageVersionString) ? versionString : packageVersionString);
        fallbackFolders = fallbackFolders.Distinct().ToList();

        // One runtime graph is built with a RuntimeDescription for each collected id, shared by
        // all frameworks of the spec.
        var runtimeGraph = new RuntimeGraph(runtimeIds.Select(ri => new RuntimeDescription(ri)));

        var projectName = msBuildProject.ProjectMark.Name;
        var actualProjectPath = Utils.PrepareNugetPath(msBuildProject.ProjectMark.Location.ToNativeFileSystemPath());

        // PackageId is used when the property exists and is non-empty; otherwise the project name
        // stands in.
        var packageId = rdProjectDescription.HasProperty("PackageId")
                          ? rdProjectDescription.GetPropertyValue("PackageId")
                          : projectName;

        if (string.IsNullOrEmpty(packageId)) packageId = projectName;

        // The resolved output path is used both as the restore OutputPath and as the folder the
        // spec is dumped into.
        var restoreOutputPathString = myRestoreOutputPathResolver.GetRestoreOutputPathString(rdProjectDescription, msBuildProject);

        // Frameworks whose short folder name throws are dropped, and the rest are sorted by that
        // name so the order doesn't depend on the order of evaluations. The metadata entries are
        // filtered here and sorted when the metadata is built.
        targetFrameworks =
          targetFrameworks
            .Where(HasValidShortFolderName)
            .OrderBy(tfi => tfi.FrameworkName.GetShortFolderName()).ToList();

        frameworksMetadata = frameworksMetadata.Where(HasValidShortFolderName).ToList();

        var restoreSources = GetSources(effectiveConfig, rdProjectDescription, actualProjectPath);

        // Specify whether or not the project has enabled central version management.
        var centralPackageVersionsEnabled = msBuildProject.RdProjects.Any(x =>
          x.GetPropertyBoolValue("_CentralPackageVersionsEnabled") == true);

        var packageSpec = new PackageSpec(targetFrameworks);

        var metadata = new ProjectRestoreMetadata
        {
          CentralPackageVersionsEnabled = centralPackageVersionsEnabled,
          ProjectStyle = ProjectStyle.PackageReference,
          OutputPath = restoreOutputPathString,
          ProjectPath = actualProjectPath,
          ProjectName = packageId,
          ProjectUniqueName = actualProjectPath,
          OriginalTargetFrameworks = projectNames.OrderBy().ToList(),
          TargetFrameworks = frameworksMetadata.OrderBy(tfi => tfi.FrameworkName.GetShortFolderName()).ToList(),
          CrossTargeting = !rdProjectDescription.GetPropertyValue("TargetFrameworks").IsNullOrEmpty(),
          FallbackFolders = dotNetCoreSdkVersion == 1 ? new List<string>() : fallbackFolders.Select(it => it.ToString()).ToList(),
          Sources = restoreSources,
          ProjectWideWarningProperties = WarningProperties.GetWarningProperties(
            treatWarningsAsErrors: GetNonEvaluatedPropertyOrNull(msBuildProject.RdProjects, "TreatWarningsAsErrors", e => e),
            warningsAsErrors: GetNonEvaluatedPropertyOrNull(msBuildProject.RdProjects, "WarningsAsErrors", e => e),
            noWarn: GetNonEvaluatedPropertyOrNull(msBuildProject.RdProjects, "NoWarn", e => e)),
          RestoreLockProperties = new RestoreLockProperties(restorePackagesWithLockFile: rdProjectDescription.GetPropertyValue("RestorePackagesWithLockFile"),
          nuGetLockFilePath: rdProjectDescription.GetPropertyValue("NuGetLockFilePath"),
          StringComparer.OrdinalIgnoreCase.Equals(rdProjectDescription.GetPropertyValue("RestoreLockedMode"), bool.TrueString))
        };

        packageSpec.Name = packageId;
        packageSpec.Version = projectVersion;
        packageSpec.Authors = Array.Empty<string>();
        packageSpec.Owners = Array.Empty<string>();
        packageSpec.Tags = Array.Empty<string>();
        packageSpec.ContentFiles = Array.Empty<string>();
        // Top-level dependencies are empty because every dependency is kept per target framework.
        packageSpec.Dependencies = Array.Empty<LibraryDependency>();
        packageSpec.FilePath = rdProjectDescription.FullPath;
        packageSpec.RuntimeGraph = runtimeGraph;
        packageSpec.RestoreMetadata = metadata;

        // Projects that aren't .NET Core are never dumped and report false.
        var dumpPackageSpec = false;
        if (rdProjectDescription.IsDotNetCoreProject())
        {
          var version2 = packageSpec.Version;
          try
          {
            // The spec is serialized with Version set to null; the finally block restores the
            // version even if dumping throws.
            packageSpec.Version = null;
            var outputSystemPath = FileSystemPath.Parse(restoreOutputPathString);
            dumpPackageSpec = DumpPackageSpec(outputSystemPath, packageSpec);
          }
          finally
          {
            packageSpec.Version = version2;
          }
        }

        var versionStoreStrategy = GetVersionStoreStrategy(attributeVersionsElements, elementVersionsElements);

        return new RiderNuGetMsBuildProjectData(packageReferences, packageSpec, dumpPackageSpec, versionStoreStrategy, packageVersions);
      }
      catch (Exception ex)
      {
        // On failure the caller gets the references gathered so far and a bare PackageSpec without
        // metadata. The dump flag is true, so the result is reported as changed.
        myLogger.LogExceptionSilently(ex);
        var versionStoreStrategyEx = GetVersionStoreStrategy(attributeVersionsElements, elementVersionsElements);
        return new RiderNuGetMsBuildProjectData(packageReferences,
          new PackageSpec(targetFrameworks),
          true,
          versionStoreStrategyEx,
          packageVersions);
      }
    }

    /// <summary>
    /// Builds the implicit reference-assembly dependency: AutoReferenced, and with SuppressParent
    /// All so it isn't passed on to consumers.
    /// </summary>
    [NotNull]
    private static LibraryDependency CreateReferenceAssembliesLibraryDependency(string version)
    {
      var versionRange = Utils.VersionRangeSafeParse(version);
      var libraryDependency = new PackageDependency(ReferenceAssembliesPackageName, versionRange);
      return new LibraryDependency
      {
        IncludeType = LibraryIncludeFlags.All,
        SuppressParent = LibraryIncludeFlags.All,
        AutoReferenced = true,
        LibraryRange = new LibraryRange(libraryDependency.Id,
          libraryDependency.VersionRange,
          LibraryDependencyTarget.Package)
      };
    }

    /// <summary>
    /// Wraps framework detection so an exception is logged and becomes null, which makes Build skip
    /// that evaluation.
    /// </summary>
    [CanBeNull]
    private NuGetFramework GetNuGetFramework(int sdkVersion, RdProject rdProject, [NotNull] string projectFilePath)
    {
      try
      {
        return Utils.GetNuGetFramework(sdkVersion, rdProject, projectFilePath);
      }
      catch (Exception ex)
      {
        myLogger.Error(ex);
      }

      return null;
    }

    /// <summary>
    /// A PackageDownload without Version uses VersionRange.All. A download equal to one already in
    /// the list is not added again.
    /// </summary>
    private void AddPackageDownloads(TargetFrameworkInformation targetFrameworkInformation, RdProject rdProject)
    {
      foreach (var item in rdProject.GetItems("PackageDownload"))
      {
        var id = item.EvaluatedInclude;
        var rangeString = item.GetMetadataValue("Version");
        var versionRange = GetPackageDownloadVersionRange(rangeString);

        var libraryDependency = new DownloadDependency(id, versionRange);

        if (!targetFrameworkInformation.DownloadDependencies.Contains(libraryDependency))
        {
          targetFrameworkInformation.DownloadDependencies.Add(libraryDependency);
        }
      }
    }

    private void AddFrameworkReferences(TargetFrameworkInformation targetFrameworkInformation, RdProject rdProject)
    {
      foreach (var item in rdProject.GetItems("FrameworkReference"))
      {
        // Transitive framework references are skipped. Among the rest, the first reference with a
        // given name wins under the framework-name comparer, along with its PrivateAssets flags.
        if (item.GetMetadataBoolValue("IsTransitiveFrameworkReference") == true)
          continue;
        var id = item.EvaluatedInclude;
        var privateAssets = item.GetMetadataValue("PrivateAssets");
        var existing = targetFrameworkInformation.FrameworkReferences.Select(f => f.Name);

        if (!existing.Contains(id, ComparisonUtility.FrameworkReferenceNameComparer))
        {
          var flags = FrameworkDependencyFlagsUtils.GetFlags(privateAssets);
          targetFrameworkInformation.FrameworkReferences.Add(new FrameworkDependency(id, flags));
        }
      }
    }

    /// <summary>
    /// An unparsable version range is logged and replaced by VersionRange.All rather than failing
    /// the whole build.
    /// </summary>
    [NotNull]
    private VersionRange GetPackageDownloadVersionRange([CanBeNull] string rangeString)
    {
      try
      {
        return !string.IsNullOrEmpty(rangeString)
          ? VersionRange.Parse(rangeString)
          : VersionRange.All;
      }
      catch (Exception ex)
      {
        myLogger.LogExceptionSilently(ex);
        return VersionRange.All;
      }
    }

    /// <summary>
    /// Sources are chosen in this order: an empty RestoreSources uses the config's enabled feeds;
    /// any "CLEAR" entry, ignoring case, means no sources; otherwise each entry is resolved against
    /// the project path. RestoreAdditionalProjectSources are always appended, even after CLEAR.
    /// </summary>
    private static IList<PackageSource> GetSources(INuGetDetailedConfig config, RdProjectDescription project,
                                                   string projectRoot)
    {
      var sources = MSBuildStringUtility.Split(project.GetPropertyValue("RestoreSources"));

      var sources2 = MSBuildStringUtility.Split(project.GetPropertyValue("RestoreAdditionalProjectSources"));

      PackageSource[] restoreSources;
      if (sources.IsEmpty())
      {
        restoreSources = config.EnabledFeeds.Select(f => f.NativeSource).ToArray();
      }
      else if (sources.Any(s => StringComparer.OrdinalIgnoreCase.Equals("CLEAR", s)))
      {
        restoreSources = Array.Empty<PackageSource>();
      }
      else
      {
        restoreSources = sources
          .Select(MSBuildRestoreUtility.FixSourcePath)
          .Select(e => UriUtility.GetAbsolutePathFromFile(projectRoot, e))
          .Select(s => new PackageSource(s)).ToArray();
      }

      var restoreSources2 = sources2
        .Select(MSBuildRestoreUtility.FixSourcePath)
        .Select(e => UriUtility.GetAbsolutePathFromFile(projectRoot, e))
        .Select(s => new PackageSource(s)).ToArray();

      return restoreSources.Concat(restoreSources2).ToList();
    }

    private static void ApplyIncludeFlags(RdProjectItem rdProjectItem, LibraryDependency dependency)
    {
      var includeAssets = rdProjectItem.GetMetadataValue("IncludeAssets");
      var excludeAssets = rdProjectItem.GetMetadataValue("ExcludeAssets");
      var privateAssets = rdProjectItem.GetMetadataValue("PrivateAssets");
      
      // Microsoft.NETCore.App and NETStandard.Library always get PrivateAssets All, whatever the
      // item's metadata says.
      if(dependency.Name == "Microsoft.NETCore.App" || dependency.Name == "NETStandard.Library")
        privateAssets = "All";


      MSBuildRestoreUtility.ApplyIncludeFlags(dependency, includeAssets, excludeAssets, privateAssets);
    }

    /// <summary>
    /// Same mapping for project references, with no PrivateAssets override.
    /// </summary>
    private static void ApplyIncludeFlags(RdProjectItem rdProjectItem, ProjectRestoreReference dependency)
    {
      var includeAssets = rdProjectItem.GetMetadataValue("IncludeAssets");
      var excludeAssets = rdProjectItem.GetMetadataValue("ExcludeAssets");
      var privateAssets = rdProjectItem.GetMetadataValue("PrivateAssets");
      MSBuildRestoreUtility.ApplyIncludeFlags(dependency, includeAssets, excludeAssets, privateAssets);
    }

    /// <summary>
    /// Picks the majority form of Version metadata. Example: 3 attribute and 1 element gives
    /// Attibute, 1 and 3 gives Element, and 2 and 2 or 0 and 0 gives Unknown.
    /// </summary>
    private NuGetVersionStoreStrategy GetVersionStoreStrategy(int attributeVersions, int elementVersions)
    {
      if ((attributeVersions == 0 && elementVersions == 0) || (attributeVersions == elementVersions))
      {
        return NuGetVersionStoreStrategy.Unknown;
      }

      if (attributeVersions > elementVersions)
      {
        return NuGetVersionStoreStrategy.Attibute;
      }

      return NuGetVersionStoreStrategy.Element;
    }

    private bool HasValidShortFolderName(TargetFrameworkInformation tfi)
    {
      return HasValidShortFolderName(tfi.FrameworkName);
    }

    private bool HasValidShortFolderName(ProjectRestoreMetadataFrameworkInfo tfi)
    {
      return HasValidShortFolderName(tfi.FrameworkName);
    }

    /// <summary>
    /// A framework is valid when GetShortFolderName completes without throwing; any exception means
    /// invalid.
    /// </summary>
    private static bool HasValidShortFolderName(NuGetFramework framework)
    {
      try
      {
        framework.GetShortFolderName();
        return true;
      }
      catch (Exception)
      {
      }

      return false;
    }

    [NotNull]
    private static string NiceTrim(string value)
    {
      // Only spaces, carriage returns and line feeds are removed from the ends; tabs remain.
      return value.Trim(' ', '\r', '\n');
    }

    [NotNull, ItemNotNull]
    private static string[] NiceSplit([NotNull] string value)
    {
      // Empty segments are dropped, but each segment isn't trimmed. Example: " a ; b;;" gives "a "
      // and " b".
      return NiceTrim(value).Split(new [] {';'}, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Reads the property from every evaluation, trims it, converts it with the factory and removes
    /// duplicates. More than one distinct value logs a warning and the first is returned; an empty
    /// collection returns default.
    /// </summary>
    private TValue GetNonEvaluatedPropertyOrNull<TValue>(
      IReadOnlyCollection<RdProject> rdProjects,
      [NotNull] string propertyName,
      [NotNull] Func<string, TValue> valueFactory)
    {
      var distinctValues = rdProjects.Select(rdProject =>
        {
          var string1 = NiceTrim(rdProject.GetPropertyValueIgnoreCase(propertyName));
          return valueFactory(string1);
        }).Distinct().ToList();

      if (distinctValues.Count > 1)
        myLogger.Warn("Too many values for '{0}': {1}", propertyName, string.Join(", ", distinctValues));

      return distinctValues.FirstOrDefault();
    }

    /// <summary>
    /// Serializes the spec to JSON and returns true when the result differs from the existing
    /// project.packagespec.json, or when that file can't be read. It still returns true if writing
    /// fails, because the write error is only logged.
    /// </summary>
    private bool DumpPackageSpec(FileSystemPath outputSystemPath, PackageSpec packageSpec)
    {
      var strategy = myOptions.PackageSpecDumpStrategy.Value;

      var sb = new StringBuilder();
      var jsonPackageSpecWriter = new JsonObjectWriter(new JsonTextWriter(new StringWriter(sb)));
      PackageSpecWriter.Write(packageSpec, jsonPackageSpecWriter);
      var str = sb.ToString();

      if (strategy == NuGetPackageSpecDumpStrategy.TimeMachine)
      {
        // Each call under TimeMachine writes a numbered copy whether or not anything changed.
        // Example: counter 7 gives "project.packagespec--0007.json", with two dashes from the
        // prefix and the counter string.
        var counterString = "-" + myPackageSpecCounter++.ToString().PadLeft(4, '0');
        outputSystemPath.Combine("project.packagespec-" + counterString + ".json").WriteAllText(str, null);
      }

      var updatedPackageSpecPath = outputSystemPath / "project.packagespec.json";

      // The existing file is read only when the path is absolute and the file exists; otherwise
      // the comparison is against null, so the new spec is written.
      var existingPackageSpec = updatedPackageSpecPath.IsAbsolute && updatedPackageSpecPath.ExistsFile ? updatedPackageSpecPath.ReadAllText2().Text : null;

      if (existingPackageSpec != str)
      {
        try
        {
          updatedPackageSpecPath.WriteAllText(str, null);
        }
        catch (Exception ex)
        {
          myLogger.LogExceptionSilently(ex);
        }

        return true;
      }
      else
      {
        return false;
      }
    }

    private static bool IsVcxProj([NotNull] string projectPath)
    {
      // Extension check ignores case, so ".VCXPROJ" also matches.
      return projectPath.EndsWith(".vcxproj", StringComparison.OrdinalIgnoreCase);
    }
  }
}
