/*
 * Edits a name, environment variables and a URL to open. Each is a ValidatedValue that carries its
 * own validation error.
 */
using System.ComponentModel;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerConfigurator
{
  public interface IIisConfiguratorViewModel : IDotCoverViewModel, INotifyPropertyChanged
  {
    ValidatedValue<string> Name { get; }

    ValidatedValue<string> EnvironmentVariables { get; }

    ValidatedValue<string> UrlToOpen { get; }
  }
}
