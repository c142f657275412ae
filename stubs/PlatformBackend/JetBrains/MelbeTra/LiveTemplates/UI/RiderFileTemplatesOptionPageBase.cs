// Stand-in for the vendor platform's RiderFileTemplatesOptionPageBase: the options page of the file
// templates of a category of scopes, which the IDE draws: under the category's caption, its quick
// list (the templates the "new file" menu offers first, in their positions) and all the file
// templates offered in the category's scopes. Editing templates is the IDE's own page's, not here.
using System.Linq;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.LiveTemplates.UI
{
  public abstract class RiderFileTemplatesOptionPageBase : BeSimpleOptionsPage
  {
    protected RiderFileTemplatesOptionPageBase(Lifetime lifetime, ScopeCategoryUIProvider uiProvider, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, ScopeCategoryManager scopeCategoryManager,
      TemplatesUIFactory uiFactory, IconHostBase iconHost, IDialogHost dialogHost, string languageKey)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      UIProvider = uiProvider;
      LanguageKey = languageKey;
      AddHeader(uiProvider.CategoryCaption);

      var templates = uiProvider.BuildAllPoints().SelectMany(storedTemplatesProvider.TemplatesOf)
        .Where(template => template.IsFileTemplate).Distinct().ToList();
      if (uiProvider.MainPoint != null)
        foreach (var entry in storedTemplatesProvider.QuickList(uiProvider.MainPoint))
          QuickList.Items.Add(new BeLabel(entry.Name, false));
      AddControl(QuickList);
      foreach (var template in templates) Templates.Items.Add(uiFactory.CreateTemplateControl(template));
      AddControl(Templates);
    }

    public ScopeCategoryUIProvider UIProvider { get; }

    /// <summary>The language whose templates the page shows, where the category is a language's.</summary>
    public string LanguageKey { get; }

    /// <summary>The quick list's entries, in their positions.</summary>
    public BeGrid QuickList { get; } = new BeGrid(GridOrientation.Vertical);

    /// <summary>The category's file templates.</summary>
    public BeGrid Templates { get; } = new BeGrid(GridOrientation.Vertical);
  }
}
