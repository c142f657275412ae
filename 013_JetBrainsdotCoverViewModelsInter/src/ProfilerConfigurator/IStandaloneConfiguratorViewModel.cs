/*
 * Edits a launch setup: name, target executable, arguments, working directory, environment
 * variables and URL. Each of these is a ValidatedValue, and commands let the user choose the
 * executable and working directory.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerConfigurator
{
  public interface IStandaloneConfiguratorViewModel : IDotCoverViewModel, INotifyPropertyChanged
  {
    ValidatedValue<string> Name { get; }

    ValidatedValue<string> TargetExecutable { get; }

    ValidatedValue<string> TargetArguments { get; }

    ValidatedValue<string> WorkingDirectory { get; }

    ValidatedValue<string> EnvironmentVariables { get; }

    ValidatedValue<string> UrlToOpen { get; }

    ICommand ChooseExecutableCommand { get; }

    ICommand ChooseWorkingDirectoryCommand { get; }
  }
}
