/*
 * Supplies the built-in default values for DpaSettings. InitDefaultSettings writes them into the
 * given mount point. On Windows it adds one default exclude filter. On every platform it adds one
 * default threshold for each of ten issue types, each value taken from the DefaultValue of that
 * type's own threshold settings class.
 */
using DPA.Core.Model;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing.Impl;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Util;

namespace DPA.Core.Settings
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  internal class DpaDefaultSettings : HaveDefaultSettings<DpaSettings>
  {
    public DpaDefaultSettings([NotNull] ISettingsSchema settingsSchema, [NotNull] ILogger logger
    ) : base(settingsSchema, logger)
    {
    }

    public override void InitDefaultSettings(ISettingsStorageMountPoint mountPoint)
    {
      // On other operating systems no default exclude filter is written, so ExcludeFilters starts
      // empty there.
      if (PlatformUtil.IsRunningUnderWindows)
      {
        // The serialized filter text is the index key and true is its value. Filters with
        // identical text therefore map to the same entry rather than adding a duplicate.
        SetIndexedValue(mountPoint, key => key.ExcludeFilters, IssueFilterSettingsStringParser.ToSettingsString(new IssueFilter("conhost.exe", "*", "*", "*")), true);
      }

      // Thresholds is indexed by IssueType. An issue type not listed below gets no default entry,
      // so a new issue type needs its own line here.
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.AllocationClosure, ClosureAllocationIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.AllocationLoh, LohAllocationIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.AllocationTopSoh, TopSohAllocationIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.SqlCommandCount, SqlCommandCountIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.SqlRecordCount, SqlRecordCountIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.SqlConnectionCount, SqlConnectionCountIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.SqlCommandDuration, SqlCommandDurationIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.AspControllerActionDuration, AspControllerActionDurationIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.AspHandlerDuration, AspHandlerDurationIssueThresholdSettings.DefaultValue);
      SetIndexedValue(mountPoint, key => key.Thresholds, IssueType.AspViewComponentDuration, AspViewComponentDurationIssueThresholdSettings.DefaultValue);
    }

    /// <summary>
    /// The display name comes from the resource strings, not from a literal.
    /// </summary>
    public override string Name => Resources.Strings.DpaDefaultSettings_Name;
  }
}
