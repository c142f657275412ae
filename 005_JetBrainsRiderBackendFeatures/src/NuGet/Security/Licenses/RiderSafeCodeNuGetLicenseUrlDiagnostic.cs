using System;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Licenses
{
  public class RiderSafeCodeNuGetLicenseUrlDiagnostic : RiderSafeCodeNuGetLicenseDiagnostic
  {
    public Uri LicenseUrl { get; }

    public RiderSafeCodeNuGetLicenseUrlDiagnostic(string packageId, string packageVersion, Uri licenseUrl)
      : base(packageId, packageVersion, Strings.SafeCode_PackageLicense_IssueSubType_NonSPDX)
    {
      LicenseUrl = licenseUrl;
      Title = Strings.SafeCode_PackageLicense_Title_NonSPDX.Format(packageId, packageVersion);
      AttentionKind = DiagnosticAttentionKind.None;
    }
  }
}
