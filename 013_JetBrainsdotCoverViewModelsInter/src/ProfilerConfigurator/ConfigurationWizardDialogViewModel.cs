using System.ComponentModel;
using JetBrains.DataFlow;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;

namespace JetBrains.dotCover.ViewModels.ProfilerConfigurator
{
  /// <summary>
  /// The configuration wizard; its result is the configuration as its steps leave it.
  /// </summary>
  public class ConfigurationWizardDialogViewModel : IDialogViewModel
  {
    private ConfigurationWizardDialogViewModel(CoverageConfiguration configuration)
    {
      Configuration = configuration;
    }

    /// <summary>
    /// A wizard that edits the given configuration only, starting from its values.
    /// </summary>
    public static ConfigurationWizardDialogViewModel CreateLimitedToSingleConfiguration(CoverageConfiguration configuration, IDotCoverDialogService dialogService) =>
      new ConfigurationWizardDialogViewModel(configuration);

    public CoverageConfiguration Configuration { get; set; }

    public IProperty<DotCoverDialogResult> DialogResultChangeRequested { get; } = new Property<DotCoverDialogResult>("DialogResultChangeRequested", DotCoverDialogResult.Unknown);

    public event PropertyChangedEventHandler PropertyChanged;

    public CoverageConfiguration GetConfiguration() => Configuration;
  }
}
