/*
 * Registers a license entity for the DPA protocol backend as an environment component. It reports
 * fixed technical and presentable names, no signatures, and the global marketing version. A
 * separate zone marker makes this namespace require the DPA backend environment zone.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.LicenseCheck;
using JetBrains.Application.License2;
using JetBrains.Util;

namespace JetBrains.DPA.Protocol.Backend.EnvironmentComponents
{
  [EnvironmentComponent]
  public class DpaLicenseEntity : ILicensedEntity, IZoneLicenseChecker
  {
    public IEnumerable<string> Signatures { get; } = EmptyList<string>.Instance;
    public string TechnicalName { get; } = "JetBrains.DPA.Protocol.Backend";
    public string PresentableName { get; } = "JetBrains.DPA.Protocol.Backend";
    public JetMarketingVersion EntityVersion => GlobalDefines.FullMarketingVersion;
    public ISupportsEvaluation Evaluation { get; }
    public ISupportsUserLicense UserLicense { get; }
    /// <summary>
    /// yield break produces an empty sequence on every read, so no license servers are reported;
    /// JetBrainsAccount below works the same way.
    /// </summary>
    public IEnumerable<ISupportsLicenseServer> LicenseServer { get { yield break; } }
    public IEnumerable<ISupportsJetBrainsAccount> JetBrainsAccount { get { yield break; } }
    public string PurchaseUrl { get; }
    public string ProductCode { get; }
  }
}

namespace JetBrains.DPA.Protocol.Backend.EnvironmentComponents
{
  /// <summary>
  /// Components in this namespace load only where IDpaBackendEnvironmentZone is active.
  /// </summary>
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDpaBackendEnvironmentZone>
  {
  }
}
