/*
 * Adds an item to the spell-check quick-fix menu that opens the options dialog on the spelling
 * settings page. The factory is a solution component and returns a new item on each Create call.
 */
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Features.ReSpeller.Bulbs;
using JetBrains.MelbeTra.Features.ReSpeller.Resources;
using JetBrains.TextControl;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [SolutionComponent]
  public class RiderConfigureDictionariesBulbItemFactory : IConfigureDictionariesBulbItemFactory
  {
    public IReadOnlyBulbAction Create()
    {
      return new ConfigureDictionariesBulbItem();
    }
  }

  internal class ConfigureDictionariesBulbItem : IReadOnlyBulbAction
  {
    public string Text => Strings.ConfigureDictionaries_Text;
    public bool IsReadOnly => true;

    public void Execute(ISolution solution, ITextControl textControl)
    {
      var optionsDialogOwner = solution.TryGetComponent<IOptionsDialogViewOwner>();
      // If the solution has no options dialog owner, the item does nothing. Any exception thrown
      // by Show is caught and logged by Logger.Catch instead of reaching the caller.
      if (optionsDialogOwner != null)
        Logger.Catch(() => optionsDialogOwner.Show("SpellingScopeSettings"));
    }
  }
}
