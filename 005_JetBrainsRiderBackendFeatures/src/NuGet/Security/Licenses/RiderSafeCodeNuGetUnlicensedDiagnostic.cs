/*
 * Reports a package with no license information, or with an expression NuGet marks as unlicensed.
 * It keeps only the package id and version and is raised at Warning, unlike the URL and file
 * diagnostics.
 */
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Licenses
{
  public class RiderSafeCodeNuGetUnlicensedDiagnostic : RiderSafeCodeNuGetLicenseDiagnostic
  {
    public RiderSafeCodeNuGetUnlicensedDiagnostic(string packageId, string packageVersion)
      : base(packageId, packageVersion, Strings.SafeCode_PackageLicense_IssueSubType_Unlicensed)
    {
      Title = Strings.SafeCode_PackageLicense_Title_Unlicensed.Format(packageId, packageVersion);
      AttentionKind = DiagnosticAttentionKind.Warning;
    }
  }
}
