// Stand-in for the vendor build system's licence of a package: the package's licence is the file of
// the agreement (in the package where asked).
using JetBrains.Util.Storage;
using JetBrains.Util.Storage.Packages;
using NuGet.Packaging;
using NuGet.Packaging.Licenses;

namespace JetBrains.Application.BuildScript.Application.Eula
{
  public static class LicenseAgreementArtifactEx
  {
    public static void SetLicense(this PackageBuilder builder, LicenseAgreementArtifact agreement, bool addFile)
    {
      builder.LicenseMetadata = new LicenseMetadata(LicenseType.File, agreement.TargetPath.FullPath, null, null, LicenseMetadata.CurrentVersion);
      if (addFile)
        builder.Files.Add(new SimpleFileItemPackageFile(new ImmutableFileItem(agreement.TargetPath, System.Text.Encoding.UTF8.GetBytes(agreement.Content))));
    }
  }
}
