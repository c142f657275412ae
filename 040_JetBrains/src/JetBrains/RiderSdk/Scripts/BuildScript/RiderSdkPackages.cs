/*
 * Builds the Rider SDK NuGet package and turns it, along with the themed icons packer package,
 * into deployable packages for the build chain. CreatePackage makes the SDK package only when the
 * internal SDK subplatform is present in the sources. Its Optional result feeds Deploy, which
 * passes an absent package on as Optional.Null. DeployThemedIconsPacker fetches the packer package
 * by the same identity that the SDK package declares as a dependency, and deploys it as an SDK
 * tool.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Docs;
using JetBrains.Application.BuildScript.Application.Eula;
using JetBrains.Application.BuildScript.PreCompile.ManagedProjectsStuffing.DevKit;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.Components;
using JetBrains.Build;
using JetBrains.Build.Running;
using JetBrains.Lifetimes;
using JetBrains.Platform.SDK.Common.BuildScript;
using JetBrains.Platform.SDK.Common.BuildScript.ThemedIconsPacker;
using JetBrains.Rider.Backend.BuildScript;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.RiderSdk.Scripts.BuildScript
{
  /// <summary>
  /// Subplatform names for the SDK and SDK tests packages: the package steps derive the package ids
  /// from them and use them to label the deployable packages, and the installer step builds its
  /// root package ids from them as well.
  /// </summary>
  public static class RiderSdkFakeSubs
  {
    public static readonly SubplatformName SdkSubplatformName = new SubplatformName(@"Rider\SDK".AsRelativePath());
    public static readonly SubplatformName SdkTestsSubplatformName = new SubplatformName(@"Rider\SDK\Tests".AsRelativePath());
  }

  public static class RiderSdkPackage
  {
    /// <summary>
    /// Subplatform whose presence in the sources gates the whole SDK package; its package id and
    /// version range become the SDK package's first dependency.
    /// </summary>
    public static readonly SubplatformName SdkInternalSubplatformName = new SubplatformName(@"Rider\RiderSdk\Internal".AsRelativePath());

    /// <summary>
    /// Build artifact wrapping the built SDK package; the tests package step copies its manifest
    /// metadata and identity.
    /// </summary>
    [BuildArtifact, MemberwiseSerializable]
    public class RiderSdkNuget
    {
      [NotNull]
      public readonly IJetNugetPackage PackageFile;

      public RiderSdkNuget([NotNull] IJetNugetPackage file)
      {
        // A null package is rejected here, so ToString and Deploy can use PackageFile without
        // checks.
        PackageFile = file ?? throw new ArgumentNullException(nameof(file));
      }

      public override string ToString()
      {
        return $"PackageFile{PackageFile.GetNupkgFileName()}";
      }

      [BuildStep]
      public static Optional<DeployablePackage> Deploy(Optional<RiderSdkNuget> sdkNuget)
      {
        // A missing SDK package yields no deployable package rather than an error, so builds
        // without the internal subplatform still pass this step.
        if (sdkNuget.IsNull) return Optional<DeployablePackage>.Null;

        // Deployed under the public SDK subplatform name with the Sdk flag, not under the internal
        // subplatform name that supplies the content.
        return new Optional<DeployablePackage>(new DeployablePackage(RiderSdkFakeSubs.SdkSubplatformName, sdkNuget.NotNull.PackageFile, DeployablePackage.DeployablePackageFlags.Sdk));
      }
    }

    [BuildStep]
    public static Optional<RiderSdkNuget> CreatePackage(AllAssembliesOnEverything allAssemblies, 
      AllAssembliesOnSources allAssembliesOnSources, 
      WaveBundleReferencePackage wavepkg, 
      BuildVersionSuffix buildVersionSuffix, 
      BuildChainFlavor flavor, 
      RiderSdkLicenseAgreementArtifact riderSdkLicenseAgreementArtifact)
    {
      // Without the internal subplatform in the sources no package is made; the Null result flows
      // on to Deploy and to the tests package step, and neither produces anything.
      if (!allAssembliesOnSources.Has(SdkInternalSubplatformName))
        return Optional<RiderSdkNuget>.Null;

      // Looked up among all assemblies once the sources check above has passed; it supplies the id
      // and version range of the first dependency.
      var sdkSubplatform = allAssemblies.CreateAccess().Find(SdkInternalSubplatformName);

      var companyName = "Fabrikam";
      // The id comes from the public SDK subplatform name and the company name; the version comes
      // from the build flavor and version suffix, converted to a NuGet version.
      var packageBuilder = new PackageBuilder
      {
        Id = AllAssembliesLocator.GetSubplatformPackageId(RiderSdkFakeSubs.SdkSubplatformName, companyName), // {company}.{subplatformLowerId}
        Version = flavor.SdkPackageVersion(buildVersionSuffix).ToNuGet4Version(),
        DevelopmentDependency = true, // since solution scripts know nothing about types from SDK
        Title = $"Fabrikam Rider {GlobalDefines.Version4} SDK",
        Description = "Fabrikam Rider SDK Package",
        ProjectUrl = new Uri("https://www.fabrikam.example/rider/"),
        IconUrl = new Uri("https://resources.fabrikam.example/storage/products/rider/img/nuget-package-logo.png"),
        RequireLicenseAcceptance = false,
        Copyright = companyName
      };
      
      packageBuilder.SetLicense(riderSdkLicenseAgreementArtifact, true);

      packageBuilder.Authors.Add(companyName);
      packageBuilder.Owners.Add(companyName);
      packageBuilder.Tags.AddRangeFluent(new[] { companyName, "Rider", "Plugin", "SDK", "Extension" });
      // A single dependency group for any framework. It requires the internal subplatform package
      // within its referenced version range, and the themed icons packer at its known version or
      // later, because a VersionRange built from one version has only an inclusive lower bound. It
      // also requires the wave package within a backward compatible range built from its original
      // version string.
      packageBuilder.DependencyGroups.Add(new PackageDependencyGroup(NuGetFramework.AnyFramework, new[]
      {
        new PackageDependency(sdkSubplatform.GetSubplatformPackageId(), sdkSubplatform.GetSubplatformReferencedPackageVersionRange(buildVersionSuffix)),
        new PackageDependency(ThemedIconsPacker.PackageIdentity.Id, new VersionRange(ThemedIconsPacker.PackageIdentity.Version.ToNuGet4Version())),
        new PackageDependency(wavepkg.Package.Manifest.Metadata.Id, wavepkg.Package.Manifest.Metadata.Version.OriginalVersion.ToBackwardCompatibleVersionRange())
      }));

      //Nuget Workaround: prevents nuget from producing a "App.deps.json" file if no files from the bin directory are referenced (this is because we add references to folder structures)!
      packageBuilder.Files.Add(new SimpleFileItemPackageFile(new ImmutableFileItem(NugetApplicationPackageConvention.Const.Folder.Lib / NugetApplicationPackageConvention.Const.Folder.Net / NugetApplicationPackageConvention.Const.File.PackageEmptyFileName, new ChunkedMemoryStream().Freeze())));

      // FromPackageBuilder turns the builder into the package, so the metadata, dependencies and
      // files above must all be set before this call.
      return new Optional<RiderSdkNuget>(new RiderSdkNuget(packageBuilder.FromPackageBuilder()));
    }

    [BuildStep]
    public static async Task<DeployablePackage> DeployThemedIconsPacker(Lifetime lifetime, 
                                                                        IJetNugetPackageManager nugetter, 
                                                                        IBuildTaskHost tasker,  
                                                                        ILogger logger)
    {
      var themedIconsPackerNugetIdentity = ThemedIconsPacker.PackageIdentity;
      // Requests exactly this identity under a progress label; the message passed to
      // SingleOrFirstErr states that one package is expected, which keeps the deployed packer at
      // the version the SDK package depends on.
      var themedIconsPackerNugetPackage = (await NugetHelpers.GetPackagesWithProgressAsync(lifetime, new[] { new NugetHelpers.GetPackageRequest { Identity = themedIconsPackerNugetIdentity } }, "Themed Icons Packer for SDK", nugetter, tasker, logger)).SingleOrFirstErr("Expecting one package.");
      
      // Deployed beside the SDK package under the same subplatform name, but flagged as an SDK
      // tool rather than as an Sdk package.
      return new DeployablePackage(RiderSdkFakeSubs.SdkSubplatformName, themedIconsPackerNugetPackage, DeployablePackage.DeployablePackageFlags.SdkTool);
    }
  }
}
