// Stand-in for the vendor platform's SeverityCustomRootGroupViewModel: a top group of inspections
// that belong to no one language.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public class SeverityCustomRootGroupViewModel : SeverityRootGroupViewModel
  {
    public SeverityCustomRootGroupViewModel(string title, IEnumerable<SeverityElementViewModelBase> innerElements) : base(title, innerElements) { }
  }
}
