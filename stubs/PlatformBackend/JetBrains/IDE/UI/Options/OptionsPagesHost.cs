// Stand-in for the vendor platform's host of the options pages that the backend draws: when the IDE
// opens a page of its options dialog, the page of that id (OptionsPage) among the running product's
// parts is created, for as long as the page stays open, with the components of the shell, or of the
// solution whose settings the dialog shows, and with the settings it edits.
using System;
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;

namespace JetBrains.IDE.UI.Options
{
  [ShellComponent]
  public class OptionsPagesHost
  {
    private readonly IComponentContainer myShell;
    private readonly ShellPartCatalogSet myCatalogs;
    private readonly ISettingsStore mySettingsStore;

    public OptionsPagesHost(IComponentContainer shell, ShellPartCatalogSet catalogs, ISettingsStore settingsStore)
    {
      myShell = shell;
      myCatalogs = catalogs;
      mySettingsStore = settingsStore;
    }

    /// <summary>The ids of the pages of the running product.</summary>
    public string[] PageIds => myCatalogs.Configurations.Types
      .Select(type => type.GetCustomAttribute<OptionsPageAttribute>()?.Id).Where(id => id != null).ToArray();

    /// <summary>
    /// Creates the page of the id for the page's lifetime, its components from the scope (the
    /// solution's, or else the shell's).
    /// </summary>
    public IOptionsPage CreatePage(Lifetime pageLifetime, string id, IComponentContainer scope = null)
    {
      var type = myCatalogs.Configurations.Types.FirstOrDefault(t => !t.IsAbstract && t.GetCustomAttribute<OptionsPageAttribute>()?.Id == id)
                 ?? throw new ArgumentException($"No options page '{id}'", nameof(id));
      var page = new ComponentContainer(pageLifetime, "Options page " + id).ChainTo(scope ?? myShell)
        .Register(new JetBrains.IDE.UI.Options.OptionsDialog.OptionsPageContext())
        .Register(new OptionsSettingsSmartContext(mySettingsStore));
      return (IOptionsPage)page.CreateInstance(type);
    }
  }
}
