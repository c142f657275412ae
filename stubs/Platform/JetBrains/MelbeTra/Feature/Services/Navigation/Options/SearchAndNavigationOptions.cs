// Stand-in for the vendor platform's SearchAndNavigationOptions: the settings of search and
// navigation, with the expressions of their entries that option pages bind.
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Options
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Search and navigation")]
  public class SearchAndNavigationOptions
  {
    [SettingsEntry(true, "Whether a search with one usage navigates to it")]
    public bool GotoSingleUsageImmediately;

    [SettingsEntry(true, "Whether a search of bases or inheritors with one result navigates to it")]
    public bool GotoSingleHierarchyItemImmediately;

    [SettingsEntry(Options.SmartGotoDeclarationMode.ShowUsagesPopup, "What go-to-declaration does on a declaration itself")]
    public SmartGotoDeclarationMode SmartGotoDeclarationMode;

    [SettingsEntry(Options.GenericFindUsagesBehaviour.AllSubstitutions, "Which usages of a generic type a search finds")]
    public Options.GenericFindUsagesBehaviour GenericFindUsages;

    public static readonly Expression<Func<SearchAndNavigationOptions, bool>> GotoSingleUsageImmediatelyExpression = s => s.GotoSingleUsageImmediately;
    public static readonly Expression<Func<SearchAndNavigationOptions, bool>> GotoSingleHierarchyItemImmediatelyExpression = s => s.GotoSingleHierarchyItemImmediately;
    public static readonly Expression<Func<SearchAndNavigationOptions, SmartGotoDeclarationMode>> SmartGotoDeclarationPreference = s => s.SmartGotoDeclarationMode;
    public static readonly Expression<Func<SearchAndNavigationOptions, Options.GenericFindUsagesBehaviour>> GenericFindUsagesBehaviour = s => s.GenericFindUsages;
  }
}
