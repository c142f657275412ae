using System;
using System.Collections.Generic;
using DPA.Core.Model;
using JetBrains.Collections.Viewable;

namespace DPA.Core.Presentation
{
  /// <summary>The threshold of each issue type: an issue is shown once its amount is over it.</summary>
  public interface IThresholdSettings
  {
    IReadonlyProperty<IReadOnlyDictionary<IssueType, long>> Thresholds { get; }
    void SetThreshold(IssueType type, long modelValue);
  }

  /// <summary>Which inspections are on.</summary>
  public interface IEnableInspectionsSettings
  {
    IReadonlyProperty<IReadOnlyDictionary<IssueType, bool>> RequestedInspections { get; }
    IReadonlyProperty<IReadOnlyDictionary<IssueType, bool>> EnabledInspections { get; }
    IReadonlyProperty<bool> EnableAllocationsUnderDebugging { get; }
    void SetEnable(IssueType type, bool value);
  }

  /// <summary>How long an ASP.NET issue stays shown after it was last seen; null: for good.</summary>
  public interface IOutdateSettings
  {
    IReadonlyProperty<TimeSpan?> AspIssuesOutdateTimeout { get; }
  }

  public abstract class OutdateSettingsBase : IOutdateSettings
  {
    public abstract IReadonlyProperty<TimeSpan?> AspIssuesOutdateTimeout { get; }
  }

  /// <summary>
  /// When the ASP.NET inspections switch themselves off (too many events in a time frame), and where
  /// they report that they did.
  /// </summary>
  public interface IAspAutoDisabledSettings
  {
    IReadonlyProperty<int> AutoDisableAspInspectionsEventsPerFrameCount { get; }
    IReadonlyProperty<TimeSpan> AutoDisableAspInspectionsFrameSize { get; }
    IReadonlyProperty<bool> IsOnAutoDisableAspInspections { get; }
    void SetIsAutoDisabledAspControllerActionDurationInspection(bool isAutoDisabled);
    void SetIsAutoDisabledAspHandlerDurationInspection(bool isAutoDisabled);
    void SetIsAutoDisabledAspViewComponentDurationInspection(bool isAutoDisabled);
  }
}
