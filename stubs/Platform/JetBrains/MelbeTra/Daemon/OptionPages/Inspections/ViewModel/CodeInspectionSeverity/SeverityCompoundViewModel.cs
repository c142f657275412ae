// Stand-in for the vendor platform's SeverityCompoundViewModel: an inspection with inspections below
// it, shown when all of them are (null where some are and some are not), with its severity.
using System;
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public class SeverityCompoundViewModel : SeverityElementViewModelBase
  {
    public SeverityCompoundViewModel(Lifetime lifetime, string title, string description, IEnumerable<SeverityOption> severityOptions, IEnumerable<SeverityElementViewModelBase> innerElements, Action reset)
      : base(lifetime, title, description, innerElements, reset)
    {
      SeverityOptions = new List<SeverityOption>(severityOptions);
      IsEnabled = new Property<bool?>(lifetime, "IsEnabled");
      SeverityValue = new Property<Severity>(lifetime, "SeverityValue");
    }

    public IProperty<bool?> IsEnabled { get; }
    public IProperty<Severity> SeverityValue { get; }
    public IReadOnlyList<SeverityOption> SeverityOptions { get; }
  }
}
