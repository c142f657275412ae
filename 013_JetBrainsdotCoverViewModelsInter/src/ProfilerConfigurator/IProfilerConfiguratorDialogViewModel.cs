/*
 * Dialog view model that lists coverage configurations and tracks the selected entry. It holds the
 * profiler control settings: the control kind, control through the API and collection from start.
 * It also exposes an elevation flag and an overall validation error, plus commands to add
 * configurations, edit filters and start.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerConfigurator
{
  public interface IProfilerConfiguratorDialogViewModel : IDialogViewModel, IDotCoverViewModel, INotifyPropertyChanged
  {
    ObservableCollection<IConfigurationEntryViewModel> Configurations { get; }

    IConfigurationEntryViewModel SelectedConfiguration { get; set; }

    ProfilerControlKind ControlKind { get; set; }

    bool ControlViaApi { get; set; }

    bool CollectDataFromStart { get; set; }

    bool StartNeedsElevation { get; }

    /// <summary>
    /// The value is a DotCoverValidationError, where None means nothing is blocking.
    /// </summary>
    DotCoverValidationError ValidationError { get; }

    ICommand AddConfigurationCommand { get; }

    ICommand EditFiltersCommand { get; }

    ICommand StartCommand { get; }
  }
}
