/*
 * Supplies data rules that turn selected usage-tree items from the frontend into declared elements
 * or project model elements for actions. Only usage constants get rules; others get an empty list.
 * Each rule resolves the current solution's RiderFindResultsBrowser, finds each item's session by
 * ListId and occurrence by ItemId, then maps it through a grouping rule or the occurrence. Items
 * whose session, occurrence, rule or element is missing are skipped, and an empty result becomes
 * null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [ShellComponent]
  public class RiderFindUsagesDataRuleProvider : IRdDataRuleProvider
  {
    
    /// <summary>
    /// The current solution read from it can be null when no solution is open.
    /// </summary>
    private readonly RiderSolutionManager mySolutionOwner;

    public RiderFindUsagesDataRuleProvider([NotNull] RiderSolutionManager solutionOwner)
    {
      mySolutionOwner = solutionOwner;
    }


    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      // Non-usage constants get no rules from this provider.
      var uConstant = constant as RdUsageConstant;
      if (uConstant == null)
        return EmptyList<IDataRule>.Instance;

      // Both rules capture uConstant and ignore the data context; the conversion runs only when a
      // rule is evaluated.
      return new IDataRule[]
      {
        new DataRule<ICollection<IDeclaredElement>>("UsagesToDeclaredElements",
          PsiDataConstants.DECLARED_ELEMENTS, context => UsagesToDeclaredElements(uConstant)),

        new DataRule<IProjectModelElement[]>("UsagesToProjectModelElements",
          ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS, context => UsagesToProjectModelElements(uConstant))
      };
    }

    private ICollection<IDeclaredElement> UsagesToDeclaredElements(RdUsageConstant uConstant)
    {
      // No open solution, or no browser component, yields null instead of an empty collection.
      var solution = mySolutionOwner.CurrentSolution;
      if (solution == null)
        return null;

      var findResults = solution.TryGetComponent<RiderFindResultsBrowser>();
      if (findResults == null)
        return null;

      var usages = new List<IDeclaredElement>();
      for (int i = 0; i < uConstant.SelectedItems.Length; i++)
      {
        var selectedItem = uConstant.SelectedItems[i];
        var listId = selectedItem.ListId;
        // Items whose session is no longer registered are skipped.
        var list = findResults.Sessions.TryGetValue(listId);
        if (list != null)
        {
          var occurence = list.UsageList.GetOccurence(selectedItem.ItemId);
          if (occurence != null)
          {
            // A non-empty GroupName resolves the element through the named grouping rule; an
            // unknown rule name leaves group null and the item is skipped.
            if (selectedItem.GroupName != "")
            {
              var group = list.UsageList.GetGroupingRule(selectedItem.GroupName);
              var element = group?.GetDeclaredElement(occurence);
              if (element != null)
                usages.Add(element);
            }
            else
            {
              // An empty GroupName uses the occurrence's own declared element.
              var element = occurence.GetDeclaredElement();
              if (element != null)
                usages.Add(element);
            }
          }
        }
      }

      // Null rather than an empty list, e.g. three selected items from closed sessions give null.
      return !usages.IsEmpty() ? usages : null;
    }

    private IProjectModelElement[] UsagesToProjectModelElements(RdUsageConstant uConstant)
    {
      var solution = mySolutionOwner.CurrentSolution;
      if (solution == null)
        return null;

      var findResults = solution.TryGetComponent<RiderFindResultsBrowser>();
      if (findResults == null)
        return null;

      var usages = new List<IProjectModelElement>();
      for (int i = 0; i < uConstant.SelectedItems.Length; i++)
      {
        var selectedItem = uConstant.SelectedItems[i];
        var listId = selectedItem.ListId;
        var list = findResults.Sessions.TryGetValue(listId);
        if (list != null)
        {
          var occurence = list.UsageList.GetOccurence(selectedItem.ItemId);
          if (occurence != null)
          {
            // Unlike the declared-element path, there is no empty-name branch: the grouping rule
            // is always looked up by the given name.
            var group = list.UsageList.GetGroupingRule(selectedItem.GroupName);
            var element = group?.GetProjectItem(occurence);
            if (element != null)
              usages.Add(element);
          }
        }
      }

      // Returns an array, or null when nothing resolved.
      return !usages.IsEmpty() ? usages.ToArray() : null;
    }
  }
}
