/*
 * Serves as the base for every package license diagnostic: it fixes the issue type to the
 * package-license resource string and lets each subclass supply the subtype.
 */
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Licenses
{
  public abstract class RiderSafeCodeNuGetLicenseDiagnostic : RiderSafeCodeNuGetDiagnostic
  {
    protected RiderSafeCodeNuGetLicenseDiagnostic(string packageId, string packageVersion, string issueSubType)
      : base(packageId, packageVersion, Strings.SafeCode_PackageLicense_IssueType, issueSubType)
    {
    }
  }
}
