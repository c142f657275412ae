/*
 * Opens dotCover dialogs to create a new coverage configuration or edit an existing one, and
 * reports whether the user accepted. A new configuration comes from a configurator dialog built
 * with the history settings. An existing one is edited in a wizard that is limited to that single
 * configuration. In both cases the result is read from the dialog only after it is accepted.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.Model.Interface.Settings;
using JetBrains.dotCover.ViewModels.Interface;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;
using JetBrains.dotCover.ViewModels.ProfilerConfigurator;
using JetBrains.dotCover.Core.Util;

namespace JetBrains.dotCover.EntryPoints.Common.Assembler
{
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class ProfilerConfiguratorPresentation : IProfilerConfiguratorPresentation
    {
        private readonly IHistorySettings myHistorySettings;
        private readonly IDotCoverDialogService myDialogService;

        public ProfilerConfiguratorPresentation([NotNull] IHistorySettings historySettings, [NotNull] IDotCoverDialogService dialogService)
        {
            // Both dependencies are asserted non-null once here, so the edit methods use the
            // fields without further checks.
            myHistorySettings = historySettings.AssertNotNull("historySettings");
            myDialogService = dialogService.AssertNotNull("dialogService");
        }

        public bool EditNewConfiguration(out CoverageConfiguration resultingConfiguration)
        {
            var dialog = new ProfilerConfiguratorDialogViewModel(myHistorySettings, myDialogService);
            if (myDialogService.ShowDialog(dialog) == DotCoverDialogResult.Accepted)
            {
                resultingConfiguration = dialog.GetConfiguration();
                return true;
            }
            // On cancel the out value is null, so callers must check the return value before using
            // it.
            resultingConfiguration = null;
            return false;
        }

        public bool EditExistingConfiguration(CoverageConfiguration sourceConfiguration, out CoverageConfiguration resultingConfiguration)
        {
            var dialog = ConfigurationWizardDialogViewModel.CreateLimitedToSingleConfiguration(sourceConfiguration, myDialogService);
            if (myDialogService.ShowDialog(dialog) == DotCoverDialogResult.Accepted)
            {
                resultingConfiguration = dialog.GetConfiguration();
                return true;
            }
            // On cancel the caller gets the source configuration back unchanged, not null as in
            // EditNewConfiguration.
            resultingConfiguration = sourceConfiguration;
            return false;
        }
    }
}
