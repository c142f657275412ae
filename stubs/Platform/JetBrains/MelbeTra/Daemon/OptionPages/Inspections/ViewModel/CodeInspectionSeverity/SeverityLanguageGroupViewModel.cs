// Stand-in for the vendor platform's SeverityLanguageGroupViewModel: the inspections of a language.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public class SeverityLanguageGroupViewModel : SeverityRootGroupViewModel
  {
    public SeverityLanguageGroupViewModel(string title, IEnumerable<SeverityElementViewModelBase> innerElements) : base(title, innerElements) { }
  }
}
