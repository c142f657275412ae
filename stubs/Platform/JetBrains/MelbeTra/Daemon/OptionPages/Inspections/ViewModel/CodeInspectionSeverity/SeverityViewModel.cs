// Stand-in for the vendor platform's SeverityViewModel: an inspection of the severity page: whether
// it is shown, its severity and the severities offered.
using System;
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public class SeverityViewModel : SeverityElementViewModelBase
  {
    public SeverityViewModel(Lifetime lifetime, string title, string description, IEnumerable<SeverityOption> severityOptions, IEnumerable<SeverityElementViewModelBase> innerElements, Action reset)
      : base(lifetime, title, description, innerElements, reset)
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
