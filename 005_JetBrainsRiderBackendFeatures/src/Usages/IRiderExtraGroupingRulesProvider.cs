/*
 * Lets a provider contribute extra grouping rules for usage results. Each rule gives an id and
 * name, display and sorting traits, and a default value. It builds the group model for an
 * occurrence, navigates to it, and resolves the occurrence's declared element or project item.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public interface IRiderExtraGroupingRulesProvider
  {
    IRiderUsageGroupingRule[] ExtraRules { get; }
  }
  
  public interface IRiderUsageGroupingRule
  {
    [NotNull] string RuleId { get; }

    [NotNull] string Name { get; }

    [CanBeNull] IconId IconId { get; }

    bool IsSeparable { get; }

    bool IsNavigateable { get; }

    bool Configurable { get; }

    bool PriorityDependsOnUsages { get; }

    double SortingPriority { get; }

    /// <summary>
    /// The descriptor may be null, so the model has to be buildable from the occurrence alone.
    /// </summary>
    [NotNull] RdUsageGroup CreateModel([NotNull] IOccurrence occurrence, [CanBeNull] IOccurrenceBrowserDescriptor descriptor);

    void Navigate(IOccurrence occurrence);

    bool DefaultValue { get;}

    /// <summary>
    /// This may return null, as may GetProjectItem, when the occurrence has no such element or
    /// item.
    /// </summary>
    [CanBeNull] IDeclaredElement GetDeclaredElement(IOccurrence occurrence);

    [CanBeNull] IProjectItem GetProjectItem(IOccurrence occurrence);
  }
}
