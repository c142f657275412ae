// Stand-in for the vendor platform's HighlightingSeveritySettingViewModel: an option of the
// inspections that is a severity, with the severities offered.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  /// <summary>
  /// A severity option with no inner elements: the offered severities copied to a list, plus
  /// observable enabled and chosen-severity properties.
  /// </summary>
  public class HighlightingSeveritySettingViewModel : SeverityElementViewModelBase
  {
    public HighlightingSeveritySettingViewModel(Lifetime lifetime, string title, string description, IEnumerable<SeverityOption> severityOptions, Action reset)
      : base(lifetime, title, description, Enumerable.Empty<SeverityElementViewModelBase>(), reset)
    {
      SeverityOptions = new List<SeverityOption>(severityOptions);
      IsEnabled = new Property<bool>(lifetime, "IsEnabled");
      SeverityValue = new Property<Severity>(lifetime, "SeverityValue");
    }

    public IProperty<bool> IsEnabled { get; }
    public IProperty<Severity> SeverityValue { get; }
    public IReadOnlyList<SeverityOption> SeverityOptions { get; }
  }
}
