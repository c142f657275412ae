/*
 * Dialog view model for controlling a profiled process. It exposes observable process name,
 * details and pinned state, plus commands to take a snapshot, drop data and kill.
 */
using System.ComponentModel;
using System.Windows.Input;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerController
{
  public interface IProfilerControllerDialogViewModel : IDialogViewModel, IDotCoverViewModel, INotifyPropertyChanged
  {
    ObservableValue<string> ProcessName { get; }

    ObservableValue<string> ProcessDetails { get; }

    ObservableValue<bool> Pinned { get; }

    ICommand GetSnapshotCommand { get; }

    ICommand DropDataCommand { get; }

    ICommand KillCommand { get; }
  }
}
