/*
 * Derives the Rider SDK tests NuGet package from the SDK package that
 * RiderSdkPackage.CreatePackage builds, and makes it deployable. The tests package copies the SDK
 * package's metadata and then replaces its id, title, description and dependencies. It also adds a
 * build props file. When the SDK package is absent, the Optional stays Null through both
 * CreatePackage and Deploy.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Docs;
using JetBrains.Application.BuildScript.Application.Eula;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.Components;
using JetBrains.Build;
using JetBrains.Build.Running;
using JetBrains.Platform.SDK.Common.BuildScript;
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
  public class RiderSdkTestsPackage
  {
    /// <summary>
    /// Build artifact wrapping the built tests package; the constructor rejects null, so later
    /// members can use PackageFile directly.
    /// </summary>
    [BuildArtifact, MemberwiseSerializable]
    public class RiderSdkTestsNuget
    {
      [NotNull]
      public readonly IJetNugetPackage PackageFile;

      public RiderSdkTestsNuget([NotNull] IJetNugetPackage file)
      {
        PackageFile = file ?? throw new ArgumentNullException(nameof(file));
      }
      
      public override string ToString()
      {
        return $"PackageFile{PackageFile.GetNupkgFileName()}";
      }

      [BuildStep]
      public static Optional<DeployablePackage> Deploy(Optional<RiderSdkTestsNuget> riderSdkTestsNuget)
      {
        if (riderSdkTestsNuget.IsNull) return Optional<DeployablePackage>.Null;

        // Deployed under the SDK tests subplatform name with the same Sdk flag as the SDK package.
        return new Optional<DeployablePackage>(new DeployablePackage(RiderSdkFakeSubs.SdkTestsSubplatformName, riderSdkTestsNuget.NotNull.PackageFile, DeployablePackage.DeployablePackageFlags.Sdk));
      }
    }

    [BuildStep]
    public static Optional<RiderSdkTestsNuget> CreatePackage(Optional<RiderSdkPackage.RiderSdkNuget> sdkNuget, 
                                                            WaveBundleReferencePackage wavepkg, 
                                                            RiderSdkLicenseAgreementArtifact riderSdkLicenseAgreementArtifact)
    {
      // No SDK package means no tests package, so both packages follow the same internal
      // subplatform gate.
      if (sdkNuget.IsNull) return Optional<RiderSdkTestsNuget>.Null;

      var sdkPackageFile = sdkNuget.NotNull.PackageFile;
      
      var packageBuilder = new PackageBuilder();

      // Populate copies the SDK manifest metadata, version included, so the assignments below must
      // come after it or they would be overwritten.
      packageBuilder.Populate(new ManifestMetadata(sdkPackageFile.Manifest.Metadata));

      packageBuilder.Id = AllAssembliesLocator.GetSubplatformPackageId(RiderSdkFakeSubs.SdkTestsSubplatformName, "Fabrikam"); // {company}.{subplatformLowerId}
      // Uses the first two components of the copied version, so version 1.2.3 gives 1.2 in the
      // title.
      packageBuilder.Title = $"Fabrikam Rider {packageBuilder.Version.Version.ToString(2)} SDK Tests";
      packageBuilder.Description = "Fabrikam Rider SDK Tests Package";
      // Added to the tags inherited from the SDK package rather than replacing them.
      packageBuilder.Tags.Add("Tests");

      // Drops the dependency groups copied by Populate, so the tests package depends only on the
      // two packages below.
      packageBuilder.DependencyGroups.Clear();
      // The SDK package is required at its built version or later, using the same single-bound
      // VersionRange form as in the SDK package.
      packageBuilder.DependencyGroups.Add(new PackageDependencyGroup(NuGetFramework.AnyFramework, new[]
      {
        new PackageDependency(sdkPackageFile.Identity.Id, new VersionRange(sdkPackageFile.Identity.Version.ToNuGet4Version())),
        new PackageDependency(wavepkg.Package.Manifest.Metadata.Id, wavepkg.Package.Manifest.Metadata.Version.OriginalVersion.ToBackwardCompatibleVersionRange())
      }));
      
      packageBuilder.SetLicense(riderSdkLicenseAgreementArtifact, true);      
      
      // Adds build/<id>.props, which sets JetTestProject to True; NuGet imports a props file named
      // after the package id into consuming projects, so this line relies on Id having been set
      // above.
      packageBuilder.Files.Add(new SimpleFileItemPackageFile(ImmutableFileItem.CreateFromStream(
        ((NugetApplicationPackageConvention.Const.Folder.NugetBuild / packageBuilder.Id) + ".props").AsRelativePath(),
        stream => CommonSdkUtils.WritePropsFile(stream, new System.Collections.Generic.Dictionary<string, string>{{"JetTestProject", "True"}}))));
      
      return new Optional<RiderSdkTestsNuget>(new RiderSdkTestsNuget(packageBuilder.FromPackageBuilder()));
    }
  }
}
