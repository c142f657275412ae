using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Licenses
{
  /// <summary>
  /// Raised only when at least one license in the expression is not allowed; the severity comes
  /// from the caller.
  /// </summary>
  public class RiderSafeCodeNuGetLicenseExpressionDiagnostic : RiderSafeCodeNuGetLicenseDiagnostic
  {
    public string LicenseExpression { get; }

    public RiderSafeCodeNuGetLicenseExpressionDiagnostic(string packageId, string packageVersion, string licenseExpression)
      : base(packageId, packageVersion, Strings.SafeCode_PackageLicense_IssueSubType_SPDXLicenseExpression)
    {
      LicenseExpression = licenseExpression;
      Title =  Strings.SafeCode_PackageLicense_Title_DisallowedSPDXLicenseExpression.Format( packageId, packageVersion);
    }
  }
}
