/*
 * View model for one entry in a configuration list. It exposes the entry's icon, name and
 * underlying CoverageConfiguration, plus commands to copy, edit and delete it.
 */
using System.ComponentModel;
using System.Windows.Input;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.UI.Icons;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerConfigurator
{
  public interface IConfigurationEntryViewModel : IDotCoverViewModel, INotifyPropertyChanged
  {
    IconId IconId { get; }

    string Name { get; }

    CoverageConfiguration Configuration { get; }

    ICommand CopyConfigurationCommand { get; }

    ICommand EditConfigurationCommand { get; }

    ICommand DeleteConfigurationCommand { get; }
  }
}
