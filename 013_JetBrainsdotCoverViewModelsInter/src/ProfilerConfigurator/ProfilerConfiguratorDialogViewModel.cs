using System.ComponentModel;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.Model.Interface.History;
using JetBrains.dotCover.Model.Interface.Settings;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;

namespace JetBrains.dotCover.ViewModels.ProfilerConfigurator
{
  /// <summary>
  /// The configurator dialog: it offers the recent configurations of the history, the first one
  /// selected, and its result is the configuration selected when it is accepted.
  /// </summary>
  public class ProfilerConfiguratorDialogViewModel : IDialogViewModel
  {
    public ProfilerConfiguratorDialogViewModel(IHistorySettings historySettings, IDotCoverDialogService dialogService)
    {
      SelectedConfiguration = RecentConfigurationsSerializer.ParseOrGetEmpty(historySettings.GetRecentConfigurationsString()).FirstOrDefault();
    }

    public CoverageConfiguration SelectedConfiguration { get; set; }

    public IProperty<DotCoverDialogResult> DialogResultChangeRequested { get; } = new Property<DotCoverDialogResult>("DialogResultChangeRequested", DotCoverDialogResult.Unknown);

    public event PropertyChangedEventHandler PropertyChanged;

    public CoverageConfiguration GetConfiguration() => SelectedConfiguration;
  }
}
