/*
 * Exposes the Rider protocol model's license state and its license-check and trial-start signals
 * through ILicenseService, as the same objects and without wrapping them.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services;

public class LicenseService(DpaRiderModel dpaRiderModel) : ILicenseService
{
  public IViewableProperty<bool?> IsLicensed { get; } = dpaRiderModel.IsLicensed;
  public ISignal<Unit> CheckLicense { get; } = dpaRiderModel.CheckLicense;
  public ISignal<Unit> StartTrialLicense { get; } = dpaRiderModel.StartTrialLicense;
}
