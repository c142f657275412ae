/*
 * Dialog view model for a wizard. ActiveViewModel is the current page, and the wizard offers Back,
 * Next and Cancel commands together with Back-button visibility and Next-button text.
 */
using System.ComponentModel;
using System.Windows.Input;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerConfigurator
{
  public interface IConfigurationWizardDialogViewModel : IDialogViewModel, IDotCoverViewModel, INotifyPropertyChanged
  {
    IDotCoverViewModel ActiveViewModel { get; }

    ICommand BackCommand { get; }

    ICommand NextCommand { get; }

    ICommand CancelCommand { get; }

    bool BackButtonVisible { get; }

    string NextButtonText { get; }
  }
}
