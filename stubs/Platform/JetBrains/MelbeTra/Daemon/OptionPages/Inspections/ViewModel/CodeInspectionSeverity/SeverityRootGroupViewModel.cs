// Stand-in for the vendor platform's SeverityRootGroupViewModel: a top group of the severity page,
// with its groups of inspections.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public abstract class SeverityRootGroupViewModel
  {
    protected SeverityRootGroupViewModel(string title, IEnumerable<SeverityElementViewModelBase> innerElements)
    {
      Title = title;
      InnerElements = new List<SeverityElementViewModelBase>(innerElements);
    }

    public string Title { get; }
    public IReadOnlyList<SeverityElementViewModelBase> InnerElements { get; }
  }
}
