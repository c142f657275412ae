/*
 * Builds the ordered list of rules used to group usage results, once per solution component. There
 * are nine built-in rules, for section type, occurrence type, solution folder, project, directory,
 * file, namespace, type and member. Any rules contributed by IRiderExtraGroupingRulesProvider
 * instances are added to them. Every rule carries a sorting priority, and the constructor sorts
 * the combined set by it, so callers of GetRules receive the rules in grouping order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Resources;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Resources;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [SolutionComponent]
  public class RiderUsageGroupingRules
  {
    /// <summary>
    /// Sorted by SortingPriority and fixed after construction; GetRules hands out this same array.
    /// </summary>
    private readonly IRiderUsageGroupingRule[] myAllRules;
    
    public RiderUsageGroupingRules(ISolution solution, 
      PsiIconManager psiIconManager,
      IconHost iconHost,
      OccurrenceInformationManager occurrenceInformationManager,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      ProjectModelElementPresentationService projectModelElementPresentationService, 
      IEnumerable<IRiderExtraGroupingRulesProvider> extraRules,
      IEnumerable<ProjectItemRule.ICustomProjectItemProvider> externalProjectItemProviders, 
      IEnumerable<ElementRule.ICustomElementProvider> externalElementProviders)
    {
      // The two negative priorities place section type and occurrence type ahead of all the
      // project and code structure rules, which use 0 through 6.
      var sectionTypeRule = new SectionTypeRule(solution, -2);
      var occurrenceTypeRule = new OccurrenceTypeRule(solution, -1);
      // The solution folder and project rules both use ProjectItemKind.PROJECT; they differ in the
      // boolean argument and in priority, 0 versus 1.
      var solutionFolderRule = new ProjectItemRule(iconHost, "SolutionFolder",
        Strings.UsageGrouping_SolutionFolder_Text, ProjectModelThemedIcons.SolutionFolder.Id,
        ProjectItemKind.PROJECT, occurrenceInformationManager,
        true, projectModelElementPresentationService, mainWindowPopupWindowContext, 
        externalProjectItemProviders,
        0, true);
      var projectRule = new ProjectItemRule(iconHost, "Project",
        Strings.UsageGrouping_Project_Text, ProjectModelThemedIcons.CsharpProj.Id, ProjectItemKind.PROJECT,
        occurrenceInformationManager,
        false, projectModelElementPresentationService, mainWindowPopupWindowContext,
        externalProjectItemProviders,
        1);
      var directoryRule = new ProjectItemRule(iconHost, "Directory",
        Strings.UsageGrouping_Directory_Text, ProjectModelThemedIcons.Directory.Id, ProjectItemKind.FOLDER,
        occurrenceInformationManager,
        true, projectModelElementPresentationService, mainWindowPopupWindowContext,
        externalProjectItemProviders,
        2);
      var fileRule = new ProjectItemRule(iconHost, "File", 
        Strings.UsageGrouping_File_Text, FeaturesEnvironmentThemedIcons.AddFile.Id, ProjectItemKind.FILE,
        occurrenceInformationManager,
        false, projectModelElementPresentationService, mainWindowPopupWindowContext,
        externalProjectItemProviders,
        3);
      var namespaceRule = new ElementRule(psiIconManager, iconHost, "Namespace",
        Strings.UsageGrouping_Namespace_Text, PsiSymbolsThemedIcons.Namespace.Id,
        ElementRule.ElementKind.Namespace, externalElementProviders, RiderFindUsagesPresenter.RiderFindUsagePresenterStyle.None, 4);
      var typeRule = new ElementRule(psiIconManager, iconHost, "Type",
        Strings.UsageGrouping_Type_Text, PsiSymbolsThemedIcons.Class.Id, ElementRule.ElementKind.Type, 
        externalElementProviders, RiderFindUsagesPresenter.RiderFindUsagePresenterStyle.Type, 5);
      var membersRule = new ElementRule(psiIconManager, iconHost, "Member", Strings.UsageGrouping_Member_Text,
        PsiSymbolsThemedIcons.Method.Id, ElementRule.ElementKind.Member, externalElementProviders,
        RiderFindUsagesPresenter.RiderFindUsagePresenterStyle.Member, 6, true);

      // Concat is lazy, so each provider's ExtraRules is enumerated only when ToArray runs below.
      var all = new List<IRiderUsageGroupingRule> {
        sectionTypeRule,
        occurrenceTypeRule,
        solutionFolderRule,
        projectRule,
        directoryRule,
        fileRule,
        namespaceRule,
        typeRule,
        membersRule
      }.Concat(extraRules.SelectMany(it => it.ExtraRules));

      // OrderBy is stable, so rules with equal priority keep their list order. For example, an
      // extra rule with priority 4 lands after the built-in namespace rule (4) and before the type
      // rule (5).
      myAllRules = all.OrderBy(it => it.SortingPriority).ToArray();
    }

    [NotNull]
    public IRiderUsageGroupingRule[] GetRules()
    {
      // Returns the shared array itself, not a copy, so a caller that modifies it changes the
      // rules for every other caller.
      return myAllRules;
    }
  }
}
