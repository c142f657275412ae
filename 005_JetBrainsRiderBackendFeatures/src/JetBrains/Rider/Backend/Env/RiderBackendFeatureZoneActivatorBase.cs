/*
 * Base activator deciding which feature zones turn on for the backend. ActivatorsEnabled gates
 * every decision. RiderBackendUtil.IsRadler then selects either the CLion zones or the Rider
 * zones, and BackendMode.IsLightweight selects lightweight or full feature zones; shared zones
 * ignore that mode. In Radler mode, this class deactivates the listed language zones: XAML, VB,
 * web, IL, RegExp, Resx, C# and CLR.
 */
using JetBrains.Application;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Hosting;
using JetBrains.Application.Interaction;
using JetBrains.Ijent;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.IL;
using JetBrains.MelbeTra.Psi.RegExp;
using JetBrains.MelbeTra.Psi.Resx;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.Xaml;

namespace JetBrains.Rider.Backend.Env
{
  public abstract class RiderBackendFeatureZoneActivatorBase :
    IActivateDynamic<IRiderLightweightFeatureZone>,
    IActivateDynamic<ICLionLightweightFeatureZone>,
    IActivateDynamic<IRiderSharedFeatureZone>,
    IActivateDynamic<ICLionSharedFeatureZone>,
    IActivateDynamic<IRiderFeatureZone>,
    IActivateDynamic<ICLionFeatureZone>,
    IActivateDynamic<IIjentZone>,
    IDeactivateDynamic<ILanguageXamlZone>,
    IDeactivateDynamic<ILanguageVBZone>,
    IDeactivateDynamic<IWebPsiLanguageZone>,
    IDeactivateDynamic<ILanguageIlZone>,
    IDeactivateDynamic<ILanguageRegExpZone>,
    IDeactivateDynamic<ILanguageResxZone>,
    IDeactivateDynamic<ILanguageCSharpZone>,
    IDeactivateDynamic<IClrPsiLanguageZone>
  {
    public RiderBackendFeatureZoneActivatorBase(IProductCommandLine commandLine)
    {
    }

    /// <summary>
    /// Overriding this to false turns off every activation and deactivation below, since both mode
    /// flags include it.
    /// </summary>
    public virtual bool ActivatorsEnabled => true;

    /// <summary>
    /// At most one of these two is true, and both are false when activators are disabled.
    /// </summary>
    private bool IsRadlerEnabled => ActivatorsEnabled && RiderBackendUtil.IsRadler;
    private bool IsRiderEnabled => ActivatorsEnabled && !RiderBackendUtil.IsRadler;

    /// <summary>
    /// Example: Rider mode in a lightweight backend enables the Rider lightweight and Rider shared
    /// zones, but not the full Rider feature zone.
    /// </summary>
    bool IActivateDynamic<IRiderLightweightFeatureZone>.ActivatorEnabled() =>
      IsRiderEnabled && BackendMode.IsLightweight;

    bool IActivateDynamic<ICLionLightweightFeatureZone>.ActivatorEnabled() =>
      IsRadlerEnabled && BackendMode.IsLightweight;

    bool IActivateDynamic<IRiderSharedFeatureZone>.ActivatorEnabled() => IsRiderEnabled;

    bool IActivateDynamic<ICLionSharedFeatureZone>.ActivatorEnabled() => IsRadlerEnabled;

    bool IActivateDynamic<IRiderFeatureZone>.ActivatorEnabled() => IsRiderEnabled && !BackendMode.IsLightweight;

    bool IActivateDynamic<ICLionFeatureZone>.ActivatorEnabled() => IsRadlerEnabled && !BackendMode.IsLightweight;
    /// <summary>
    /// The Ijent zone needs Rider mode plus remote environment support.
    /// </summary>
    bool IActivateDynamic<IIjentZone>.ActivatorEnabled() => IsRiderEnabled && Interaction.RemoteEnvSupportEnabled();

    /// <summary>
    /// These deactivations apply only in Radler mode; in Rider mode, this class deactivates none of
    /// the language zones.
    /// </summary>
    bool IDeactivateDynamic<ILanguageXamlZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<ILanguageVBZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<IWebPsiLanguageZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<ILanguageIlZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<ILanguageRegExpZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<ILanguageResxZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<ILanguageCSharpZone>.IsDeactivateActive() => IsRadlerEnabled;

    bool IDeactivateDynamic<IClrPsiLanguageZone>.IsDeactivateActive() => IsRadlerEnabled;
  }
}
