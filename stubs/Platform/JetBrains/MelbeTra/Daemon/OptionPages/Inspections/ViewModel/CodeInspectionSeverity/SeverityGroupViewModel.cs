// Stand-in for the vendor platform's SeverityGroupViewModel: a group of inspections of the severity
// page.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public class SeverityGroupViewModel : SeverityElementViewModelBase
  {
    public SeverityGroupViewModel(Lifetime lifetime, string title, IEnumerable<SeverityElementViewModelBase> innerElements, Action reset)
      : base(lifetime, title, null, innerElements, reset) { }
  }
}
