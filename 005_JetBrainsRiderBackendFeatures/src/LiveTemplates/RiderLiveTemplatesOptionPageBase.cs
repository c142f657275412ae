using System.Linq;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.MelbeTra.LiveTemplates.UI;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
  /// <summary>
  /// The options page of the live templates of a language's category of scopes: under the
  /// category's caption, the templates (not the file templates) offered in the category's scopes.
  /// </summary>
  public abstract class RiderLiveTemplatesOptionPageBase : BeSimpleOptionsPage
  {
    protected RiderLiveTemplatesOptionPageBase(Lifetime lifetime, ScopeCategoryUIProvider uiProvider, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, StoredTemplatesProvider storedTemplatesProvider, ScopeCategoryManager scopeCategoryManager,
      TemplatesUIFactory uiFactory, IconHostBase iconHost, IDialogHost dialogHost, string languageKey)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      UIProvider = uiProvider;
      LanguageKey = languageKey;
      AddHeader(uiProvider.CategoryCaption);
      var templates = uiProvider.BuildAllPoints().SelectMany(storedTemplatesProvider.TemplatesOf)
        .Where(template => !template.IsFileTemplate).Distinct();
      foreach (var template in templates)
        Templates.Items.Add(uiFactory.CreateTemplateControl(template));
      AddControl(Templates);
    }

    public ScopeCategoryUIProvider UIProvider { get; }

    /// <summary>The language whose templates the page shows.</summary>
    public string LanguageKey { get; }

    /// <summary>The category's live templates.</summary>
    public BeGrid Templates { get; } = new BeGrid(GridOrientation.Vertical);
  }
}
