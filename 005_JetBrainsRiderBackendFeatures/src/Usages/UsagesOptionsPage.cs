/*
 * Defines the options page for usages and navigation behaviour, registered under PID with its
 * title taken from the Strings resources. The constructor adds two checkboxes and two dropdowns,
 * each bound to a SearchAndNavigationOptions setting. These cover jumping straight to a single
 * usage or a single hierarchy item, how smart Goto Declaration behaves, and how usages of generic
 * types are searched.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Options;
using JetBrains.Rider.Backend.Resources;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [OptionsPage(PID, "Usages Options Page", null, NameResourceType = typeof(Strings),
    NameResourceName = nameof(Strings.UsagesOptionsPageTitle))]
  public class UsagesOptionsPage : BeSimpleOptionsPage
  {
    /// <summary>
    /// The same id is passed to the OptionsPage attribute, which registers the page.
    /// </summary>
    private const string PID = "UsagesOptionsPage";

    /// <summary>
    /// The scrollable-panel flag defaults to false and is passed straight to the base page.
    /// </summary>
    public UsagesOptionsPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, bool wrapInScrollablePanel = false)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
    {
      AddBoolOption(SearchAndNavigationOptions.GotoSingleUsageImmediatelyExpression,
        (RichText) Strings.GoToUsageIfThereIsOnly_oneResultNavigate_Text);
      AddBoolOption(SearchAndNavigationOptions.GotoSingleHierarchyItemImmediatelyExpression,
        (RichText) Strings.GoToBaseInheritorIfThereIsOnlyOneResult_Text);
      // Besides the setting and caption, this dropdown also receives an array holding
      // SmartGotoDeclarationMode.SilentlyOnlyOneDeclaration.
      AddComboEnum(SearchAndNavigationOptions.SmartGotoDeclarationPreference,
        Strings.SmartGoTo_DeclarationBehavior_ComboEnum_Caption,
        new[] { SmartGotoDeclarationMode.SilentlyOnlyOneDeclaration });
      AddComboEnum(SearchAndNavigationOptions.GenericFindUsagesBehaviour,
        Strings.FindGenericTypeUsagesBehaviour_ComboEnum_Caption);
    }
  }
}
