/*
 * Builds the Continuous Testing settings page under the unit testing options and binds each
 * control to a ContinuousTestingSettings entry. The constructor adds the controls in display
 * order: the trigger choice (build or save), then an indented build-scope choice whose enabled
 * state follows the trigger, then a shadow-copy choice. In internal mode only, it also adds a
 * Psi-based change detection switch. The base page is created without a scroll viewer.
 */
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting.Settings;
using JetBrains.dotCover.Shared.Resources;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.UI.RichText;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.ContinuousTesting.Options
{
  /// <summary>
  /// Registered as a child of the page with id UnitTesting, under the id held in PageId.
  /// </summary>
  [OptionsPage(PageId, "Continuous Testing", typeof(DotCoverProductThemedIcons.DotCover), ParentId = "UnitTesting")]
  public class RiderContinuousTestingOptionsPage : BeSimpleOptionsPage
  {
    private const string PageId = "RiderDotCoverContinuousTestingPageId";

    public RiderContinuousTestingOptionsPage(Lifetime lifetime, OptionsDialog.OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, ProductConfigurations productConfigurations) : base(
      lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInAScrollViewer: false)
    {
      #region Select mode

      AddRadioOption<ContinuousTestingSettings, ContinuousTestingTriggerMode>(
        ContinuousTestingSettings.TriggerModeExpression,
        text: "Automatically start tests in continuous testing sessions on:",
        new RadioOptionPoint(ContinuousTestingTriggerMode.OnBuild, "Build"),
        new RadioOptionPoint(ContinuousTestingTriggerMode.OnSave, "Save")
      );

      // Two nested Indent scopes place the build-scope choice two levels deeper than the trigger
      // choice, and leaving the using blocks restores the indentation for the controls added after
      // it.
      using (Indent())
      using (Indent())
      {
        var comboBox = AddRadioOption<ContinuousTestingSettings, ContinuousTestingBuildMode>(
          s => s.BuildMode,
          text: "On Save, automatically build:",
          new RadioOptionPoint(ContinuousTestingBuildMode.TestProjectsAndRelatedOnly,
            "Only projects related to continuous testing sessions"),
          new RadioOptionPoint(ContinuousTestingBuildMode.TestProjectsAndRelatedAndProjectsUnderCoverage,
            "Projects related to continuous testing sessions and projects included in coverage analysis"),
          new RadioOptionPoint(ContinuousTestingBuildMode.WholeSolution, "All projects in solution")
        );

        // Watches the trigger mode held by the dialog's settings transaction and feeds it into the
        // build-scope control's Enabled for the page lifetime, so picking Build greys out the
        // scope choice and picking Save enables it.
        optionsSettingsSmartContext.StoreOptionsTransactionContext
          .GetValueProperty<ContinuousTestingSettings, ContinuousTestingTriggerMode>(
             lifetime, ContinuousTestingSettings.TriggerModeExpression)
          .FlowIntoRd(lifetime, comboBox.Enabled, tm => tm == ContinuousTestingTriggerMode.OnSave);
      }

      #endregion

      AddSpacer();
      AddSpacer();

      // Stored as a bool: false shadow-copies only assemblies and symbol files, and true copies
      // every file from the tests' start folder.
      AddRadioOption<ContinuousTestingSettings, bool>(
        s => s.ShadowCopyAllFiles,
        text: "When running tests, shadow-copy:",
        new RadioOptionPoint(false, "Assemblies and symbol files"),
        new RadioOptionPoint(true, "All files from tests start folder")
      );

      if (productConfigurations.IsInternalMode())
      {
        AddSpacer();
        AddHeader("Internal Options");
        AddBoolOption<ContinuousTestingSettings>(s => s.UsePsiBasedChangesDetection, "Use Psi-based changes detection");
      }
    }
  }
}
