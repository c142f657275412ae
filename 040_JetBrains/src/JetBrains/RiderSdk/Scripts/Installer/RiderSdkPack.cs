/*
 * Bundles the SDK and SDK tests packages, together with the packages they reference, into one zip,
 * and decides whether that zip is published. The zip artifact is built on every run. Deployable
 * files, gallery pushes and listed package ids are emitted only when the build flavor belongs to
 * the checked artifacts group and Rider is among the products to deploy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Application.Docs;
using JetBrains.Application.BuildScript.Application.Navigation;
using JetBrains.Application.BuildScript.Application.Presentation.CollectResources;
using JetBrains.Application.BuildScript.Install;
using JetBrains.Application.BuildScript.PreCompile.ManagedProjectsStuffing.DevKit;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.Components;
using JetBrains.Application.Deploy;
using JetBrains.Application.Install.RiderInstaller;
using JetBrains.Application.Install.RiderInstaller.Stages;
using JetBrains.Build;
using JetBrains.Build.DocumentationGenerator;
using JetBrains.Build.Running;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.Telemetry.Scripts;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.BuildScript;
using JetBrains.RiderSdk.Scripts.BuildScript;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.RiderSdk.Scripts.Installer
{
  public static class RiderSdkPack
  {
    [BuildStep]
    public static async Task<Tuple<
          InstallersPortablesZipsDeployableFile[],
          PushToListedPackageIdArtifact[],
          PushToNugetGalleryArtifact[],
          RiderArtifact>> 
      MakeRiderSdkZip(Lifetime lifetime,
                   InputPackage[] inputPackages,
                   BuildVersionSuffix buildVersionSuffix,
                   [NotNull] DeployedFilesNamingScheme naming,
                   BuildChainFlavor flavor,
                   ProductsToDeploy productsToDeploy,
                   IAddFilesToDeploymentPackagings[] emitfiles,
                   ILogger logger)
    {
      // Root ids are built from the same subplatform names and company name as the package steps,
      // so they match the packages those steps create.
      var rootPackages = new List<string>
      {
        AllAssembliesLocator.GetSubplatformPackageId(RiderSdkFakeSubs.SdkSubplatformName, "Fabrikam"),
        AllAssembliesLocator.GetSubplatformPackageId(RiderSdkFakeSubs.SdkTestsSubplatformName, "Fabrikam")
      };
      // Expands the roots to the packages they reference among the input packages, so the zip
      // carries those references as well.
      var packages = inputPackages.FindPackagesAndTheirReferences(rootPackages);

      logger.Verbose("Collected packages: {0}.", packages.QuoteSetIfNeeded());

      // The file name comes from the naming scheme: company, Rider, Sdk, the full marketing
      // version and a zip extension; each collected package contributes its nupkg file.
      var zipArtifact = new RiderArtifact(Compression.ZipCompress(naming.CompanyName().Name("Rider").Name("Sdk").FullMarketingVersion().Extension("zip").Render(), packages.Select(r => r.Package.GetNupkgFileItem()).ToList(), logger, "Rider SDK Packages"));

      InstallersPortablesZipsDeployableFile[] zipDeployableFiles;
      PushToNugetGalleryArtifact[] nugetGalleryArtifacts;
      PushToListedPackageIdArtifact[] listedPackageIdArtifacts;

      // Both conditions are required; otherwise all three publish arrays are empty, but the zip
      // artifact is still returned.
      if (flavor.CheckedArtifactsGroup() && productsToDeploy.HasRider())
      {
        zipDeployableFiles = new[] { new InstallersPortablesZipsDeployableFile(zipArtifact.File) };
        nugetGalleryArtifacts = new[] { new PushToNugetGalleryArtifact(zipArtifact.File) };
        // One listed package id per root, so two entries.
        listedPackageIdArtifacts = rootPackages.Select(x => new PushToListedPackageIdArtifact(x)).ToArray();
      }
      else
      {
        zipDeployableFiles = EmptyArray<InstallersPortablesZipsDeployableFile>.Instance;
        nugetGalleryArtifacts = EmptyArray<PushToNugetGalleryArtifact>.Instance;
        listedPackageIdArtifacts = EmptyArray<PushToListedPackageIdArtifact>.Instance;
      }
      
      // Tuple order follows the return type, so listed ids come before gallery artifacts, unlike
      // the order in which the locals are declared.
      return Tuple.Create(
        zipDeployableFiles,
        listedPackageIdArtifacts,
        nugetGalleryArtifacts,
        zipArtifact);
    }
  }
}
