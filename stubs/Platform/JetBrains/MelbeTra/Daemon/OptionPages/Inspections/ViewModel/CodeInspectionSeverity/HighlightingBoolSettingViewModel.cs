// Stand-in for the vendor platform's HighlightingBoolSettingViewModel: an option of the inspections
// that is on or off.
using System;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  public class HighlightingBoolSettingViewModel : SeverityElementViewModelBase
  {
    public HighlightingBoolSettingViewModel(Lifetime lifetime, string title, string description, Action reset)
      : base(lifetime, title, description, Enumerable.Empty<SeverityElementViewModelBase>(), reset)
    {
      IsEnabled = new Property<bool>(lifetime, "IsEnabled");
      Value = new Property<bool>(lifetime, "Value");
    }

    public IProperty<bool> IsEnabled { get; }
    public IProperty<bool> Value { get; }
  }
}
