/*
 * Temp folder provider registered as an SDK component. It leaves all of its behavior to the base
 * class, which receives the snapshots settings provider, and keeps the lifetime it is given in a
 * field.
 */
using JetBrains.Application.Parts;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.Lifetimes;

namespace JetBrains.DotTrace.Sdk.SdkComponents
{
  [DotTraceSdkComponent(Instantiation.DemandAnyThreadSafe)]
  public class SdkTempFolderProvider : TempFolderProvider
  {
    private readonly Lifetime myLifetime;

    public SdkTempFolderProvider(Lifetime lifetime, IDotTraceSnapshotsSettingsProvider snapshotsSettingsProvider) : base(
      snapshotsSettingsProvider)
    {
      myLifetime = lifetime;
    }

  }
}
