/*
 * Base for Rider safe-code diagnostics about one specific NuGet package, carrying its id and
 * version alongside the security issue type and subtype given to the base diagnostic.
 */
using JetBrains.MelbeTra.Daemon.SafeCodeDiagnostics;
using JetBrains.Rider.Backend.Features.SafeCode.Diagnostics;

namespace JetBrains.Rider.Backend.Features.NuGet.Security
{
  public abstract class RiderSafeCodeNuGetDiagnostic : RiderSafeCodeDiagnostic
  {
    public string PackageId { get; }
    public string PackageVersion { get; }

    protected RiderSafeCodeNuGetDiagnostic(string packageId, string packageVersion, string securityIssueType, string securityIssueSubType = null) : base(securityIssueType, securityIssueSubType)
    {
      PackageId = packageId;
      PackageVersion = packageVersion;
      // Assigned after the base constructor has run, so derived classes start from an empty
      // presentable text.
      PresentableText = "";
    }
  }
}
