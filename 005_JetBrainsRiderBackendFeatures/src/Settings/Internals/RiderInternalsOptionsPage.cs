/*
 * Builds an options page under `RiderOptionsPage` whose controls are bound to settings keys. The
 * keys cover the solution watchdog, backend thread dump and sampling snapshot collection, the UI
 * smoothness toolkit and code cleanup grouping. The constructor adds the controls in display order
 * and uses spacers to separate the groups. A zone marker in the same namespace requires
 * `IInternalVisibilityZone`.
 */
using System.Linq.Expressions;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.SolutionWatchdog;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.Rider.Backend.Features.Diagnostics;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.Settings.Internals
{
  [OptionsPage(PID, "Internals", typeof(CommonThemedIcons.Abort), ParentId = "RiderOptionsPage")]
  public class RiderInternalsOptionsPage : BeSimpleOptionsPage
  {
    /// <summary>
    /// The page id is the class name string; the attribute above uses it as the page id.
    /// </summary>
    public const string PID = nameof(RiderInternalsOptionsPage);

    public RiderInternalsOptionsPage(Lifetime lifetime,
      OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInVerticalStackPanel: false)
    {
      AddComboEnum((SolutionWatchdogSettingsKey s) => s.EnableOverride, "Solution watchdog:");
      AddSpacer();

      AddBoolOption((RiderPrimaryThreadWatchdogSettings s) => s.IsAutomaticThreadDumpCollectionAllowed, "Automatic backend thread dump collection is allowed");
      // With `minValue: 1`, a delay of zero or less is not accepted. This delay is in
      // milliseconds, unlike the sampling values below, which are in seconds.
      AddIntOption((RiderPrimaryThreadWatchdogSettings s) => s.CollectDumpDelay, "Delay before collecting backend thread dump (in milliseconds)", minValue: 1);
      AddSpacer();

      AddBoolOption((RiderPrimaryThreadWatchdogSettings s) => s.IsAutomaticThreadSamplingCollectionAllowed, "Automatic backend sampling snapshot collection is allowed");
      AddIntOption((RiderPrimaryThreadWatchdogSettings s) => s.CollectSamplingDelay, "Delay before collecting backend sampling snapshot (in seconds)", minValue: 1);
      // Also at least 1, so a sampling snapshot lasts at least one second.
      AddIntOption((RiderPrimaryThreadWatchdogSettings s) => s.SamplingDuration, "Sampling snapshot duration (in seconds)", minValue: 1);
      AddSpacer();

      AddBoolOption((RiderPrimaryThreadWatchdogSettings s) => s.IsUiSmoothnessToolkitEnabled, "Enable UiSmoothnessToolkit");
      AddSpacer();

      AddBoolOption((CodeCleanupSettings s) => s.UseNewAltEnterGrouping, "Allow new grouping of code cleanup context actions");
    }
  }

  /// <summary>
  /// Marks this namespace as requiring `IInternalVisibilityZone`.
  /// </summary>
  [ZoneMarker]
  public class ZoneMarker : IRequire<IInternalVisibilityZone>
  {
  }
}
