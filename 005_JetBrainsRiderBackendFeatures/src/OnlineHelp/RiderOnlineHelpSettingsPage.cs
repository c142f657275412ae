/*
 * Builds the Online Help options page under the Rider options tree. It shows a header for the
 * search engine section, then a two-column grid. The grid pairs a label with an editable combo box
 * bound to the SearchUrl setting, and adds a row with explanatory comment text.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.OnlineHelp;
using JetBrains.MelbeTra.Feature.Services.Resources;

namespace JetBrains.Rider.Backend.Features.OnlineHelp
{
  [OptionsPage(ID, "Online Help", typeof(JetBrains.Application.UI.Icons.Special.ThemedIcons.SpecialThemedIcons.Placeholder),
    SearchTags = new[] { "online", "help", "search", "engine" },
    NameResourceName = nameof(Strings.OnlineHelpSettingsDescription), NameResourceType = typeof(Strings),
    ParentId = "RiderOptionsPage")]
  public class RiderOnlineHelpSettingsPage : BeSimpleOptionsPage
  {
    private const string ID = "OnlineHelpSettingsPage";

    public RiderOnlineHelpSettingsPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      this.AddHeader(Strings.SearchEngineSectionDescription);

      // The combo box is editable, so the user can pick one of the known search engines or type
      // another URL. Its value comes from the SearchUrl setting through the page property binding.
      var url = this.GetProperty((OnlineHelpSettings s) => s.SearchUrl)
        .GetEditableBeComboBox(lifetime, SearchEngineCompiledElementOnlineHelpProvider.KnownSearchEngines);

      // Column sizes "auto, *" fit the labels to their content and let the input take the rest.
      // The empty label keeps the comment aligned under the combo box.
      this.AddControl(BeControls.GetSpanGrid("auto, *")
        .AddColumnElementsToNewRow(true, BeCreationExtensions.GetBeLabel(Strings.SearchUrl), url)
        .AddColumnElementsToNewRow(true, BeCreationExtensions.GetBeLabel(""),
          CreateCommentText(Strings.OnlineHelpSettingsComment)));
    }
  }
}
