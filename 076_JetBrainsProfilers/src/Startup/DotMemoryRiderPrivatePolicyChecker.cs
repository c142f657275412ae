/*
 * Registers an environment-level privacy policy provider that keeps the base provider's setup
 * unchanged and overrides only the acceptance check so that it answers true.
 */
using JetBrains.Application.Environment;
using JetBrains.Application.JetBrainsShared;
using JetBrains.Application.License2.ConsentOptions;
using JetBrains.Application.License2.LicenseServerSupport.JBAccount;
using JetBrains.Application.License2.UIInteractive;
using JetBrains.Application.Threading;
using JetBrains.Application.Components;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Profilers.Startup;

[EnvironmentComponent]
public class DotMemoryRiderPrivatePolicyChecker : PrivacyPolicyProvider
{
  /// <summary>
  /// Passes every dependency to the base constructor as is and keeps no state of its own.
  /// </summary>
  public DotMemoryRiderPrivatePolicyChecker(Lifetime lifetime, ILogger logger,  DataAccess dataAccess,
    IThreading threading, ILazy<IJetBrainsLicenseServerAccessor> serverAccessor, IConsentOptions consentOptions) : base(lifetime,
    logger, dataAccess, threading, serverAccessor, consentOptions) { }

  /// <summary>
  /// Returns true for any dataAccess, including null, without reading it.
  /// </summary>
  protected override bool IsAlwaysAccepted(DataAccess dataAccess) => true;
}
