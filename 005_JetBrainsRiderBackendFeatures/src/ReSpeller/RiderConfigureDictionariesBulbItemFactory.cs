/*
 * Supplies the quick-fix item that opens the spelling settings. The factory creates a
 * ConfigureDictionariesBulbItem, whose Execute shows the options dialog non-modally at the page
 * with the id "SpellingScopeSettings".
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.UI.Automation;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Features.ReSpeller.Bulbs;
using JetBrains.MelbeTra.Features.ReSpeller.Resources;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.MelbeTra.SolutionAnalysis;
using JetBrains.TextControl;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [SolutionComponent]
  public class RiderConfigureDictionariesBulbItemFactory: IConfigureDictionariesBulbItemFactory
  {
    public IReadOnlyBulbAction Create() => new ConfigureDictionariesBulbItem();
  }

  internal class ConfigureDictionariesBulbItem: IReadOnlyBulbAction
  {
    public string Text => Strings.ConfigureDictionaries_Text;
    public bool IsReadOnly => true;

    public void Execute(ISolution solution, ITextControl textControl)
    {
      var optionsDialogOwner = solution.TryGetComponent<IOptionsDialogViewOwner>();
      // If no options dialog owner is registered in the solution, the action does nothing.
      if (optionsDialogOwner == null)
        return;
      // Exceptions thrown while the dialog is being shown are logged instead of reaching the
      // caller.
      Logger.Catch(() =>
      {
        // This id must stay equal to SpellingScopeSettingsPage.SpellingScopeSettingsPageId, or the
        // dialog will not open on the spelling page.
        optionsDialogOwner.Show(WindowModality.NonModal, "SpellingScopeSettings");
      });
    }
  }
}
