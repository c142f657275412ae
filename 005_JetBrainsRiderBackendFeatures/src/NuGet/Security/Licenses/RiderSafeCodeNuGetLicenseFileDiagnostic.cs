using JetBrains.Application.I18n;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Licenses
{
  /// <summary>
  /// License shipped as a file inside the package; the path is relative to the package at
  /// PackagePath. Cannot be checked, so severity None.
  /// </summary>
  public class RiderSafeCodeNuGetLicenseFileDiagnostic : RiderSafeCodeNuGetLicenseDiagnostic
  {
    public string PackagePath { get; }
    public string RelativeFilePath { get; }

    public RiderSafeCodeNuGetLicenseFileDiagnostic(string packageId, string packageVersion, string packagePath, string relativeFilePath)
      : base(packageId, packageVersion, Strings.SafeCode_PackageLicense_IssueSubType_NonSPDX)
    {
      PackagePath = packagePath;
      RelativeFilePath = relativeFilePath;
      Title = Strings.SafeCode_PackageLicense_Title_NonSPDX.Format(packageId, packageVersion);
      AttentionKind = DiagnosticAttentionKind.None;
    }
  }
}
