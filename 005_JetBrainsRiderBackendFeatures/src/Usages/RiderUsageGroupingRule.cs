/*
 * Turns a single occurrence into an RdUsageGroup, which carries a rule id, display text, optional
 * icon, a priority and a flag, so usages can be grouped by enclosing element, project item,
 * occurrence kind or section. Each rule also reports its own metadata and says whether and how a
 * group header can be navigated. The element and project item rules first ask their external
 * providers in enumeration order and use the first non-null answer; only if every provider
 * declines do they compute the group from the occurrence. The occurrence type and section rules
 * classify purely by kind or section and throw on Navigate.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Icons;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExtensions;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Feature.Services.Tree.SectionsManagement;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Usages
{
  /// <summary>
  /// Value returned by custom providers to override a group; providers return it wrapped in a
  /// nullable, where null means the provider has no opinion.
  /// </summary>
  public struct RdUsageGroupTextAndIcon
  {
    [NotNull]
    public string Text;
    [CanBeNull]
    public IconModel Icon;

    public RdUsageGroupTextAndIcon([JetBrains.Annotations.NotNull] string text, [CanBeNull] IconModel icon)
    {
      Text = text;
      Icon = icon;
    }
  }

  /// <summary>
  /// A grouping rule based on the element that the occurrence references - either a namespace, type or member
  /// </summary>
  public sealed class ElementRule : IRiderUsageGroupingRule
  {
    public enum ElementKind
    {
      Namespace,
      Type,
      Member
    }

    /// <summary>
    /// Chooses which enclosing element GetElement asks the occurrence for.
    /// </summary>
    private readonly ElementKind myKind;
    private readonly IEnumerable<ICustomElementProvider> myExternalProviders;
    private readonly RiderFindUsagesPresenter.RiderFindUsagePresenterStyle myStyle;
    private readonly PsiIconManager myPsiIconManager;
    private readonly IconHost myIconHost;

    public string RuleId { get; }
    public string Name { get; }
    public IconId IconId { get; }
    public bool IsSeparable => false;
    public bool IsNavigateable => true;
    public bool Configurable => true;
    public bool PriorityDependsOnUsages { get; }

    /// <summary>
    /// Hook that lets other features supply the group text and icon for an occurrence; the first
    /// provider returning a non-null value wins and the default computation is skipped.
    /// </summary>
    public interface ICustomElementProvider
    {
      RdUsageGroupTextAndIcon? GetUsageGroup(IOccurrence occurrence, ElementKind kind);
    }

    public ElementRule(PsiIconManager psiIconManager, IconHost iconHost, string ruleId, string name, IconId iconId, ElementKind kind,
        IEnumerable<ICustomElementProvider> externalProviders, RiderFindUsagesPresenter.RiderFindUsagePresenterStyle style, double sortingPriority,
        bool priorityDependsOnUsages = false)
    {
      RuleId = ruleId;
      Name = name;
      IconId = iconId;
      myKind = kind;
      myExternalProviders = externalProviders;
      myStyle = style;
      SortingPriority = sortingPriority;
      PriorityDependsOnUsages = priorityDependsOnUsages;
      myPsiIconManager = psiIconManager;
      myIconHost = iconHost;
    }

    /// <summary>
    /// When a provider answers, its text and icon are used with priority 0 and flag false.
    /// Otherwise the element is resolved; if it is missing or no longer valid, the occurrence still
    /// gets a group, with empty text and no icon, so it is never left ungrouped. A valid element
    /// gets a name formatted by myStyle and an icon chosen by its element type, converted through
    /// the icon host.
    /// </summary>
    public RdUsageGroup CreateModel(IOccurrence occurrence, IOccurrenceBrowserDescriptor descriptor = null)
    {
      foreach (var externalProvider in myExternalProviders)
      {
        RdUsageGroupTextAndIcon? maybeResult = externalProvider.GetUsageGroup(occurrence, myKind);
        if (maybeResult != null)
          return new RdUsageGroup(RuleId, maybeResult.Value.Text, maybeResult.Value.Icon, 0, false);
      }

      var element = GetElement(occurrence)?.GetValidDeclaredElement();
      if (element == null)
        return new RdUsageGroup(RuleId, string.Empty, null, 0, false);

      var name = RiderFindUsagesPresenter.GetName(element, myStyle);
      return new RdUsageGroup(RuleId, name, myIconHost.Transform(myPsiIconManager.GetImage(element.GetElementType())), 0, false);
    }

    /// <summary>
    /// Returns an envoy rather than the element itself; callers must call GetValidDeclaredElement,
    /// which can yield null when the element is gone. A kind outside the three enum values throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private IDeclaredElementEnvoy GetElement(IOccurrence occurrence)
    {
      switch (myKind)
      {
        case ElementKind.Namespace:
          return occurrence.GetNamespace();
        case ElementKind.Type:
          return occurrence.GetTypeElement();
        case ElementKind.Member:
          return occurrence.GetTypeMember();
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Silently does nothing when the element cannot be resolved.
    /// </summary>
    public void Navigate(IOccurrence occurrence)
    {
      var element = GetElement(occurrence)?.GetValidDeclaredElement();
      element?.Navigate(true);
    }

    public bool DefaultValue => false;

    public IDeclaredElement GetDeclaredElement(IOccurrence occurrence) => GetElement(occurrence)?.GetValidDeclaredElement();
    public IProjectItem GetProjectItem(IOccurrence occurrence) => null;

    public double SortingPriority { get; }
  }

  /// <summary>
  /// A grouping rule based on the project item at the occurrence - groups by folder/file
  /// </summary>
  public sealed class ProjectItemRule : IRiderUsageGroupingRule
  {
    /// <summary>
    /// Like ElementRule.ICustomElementProvider, but providers also receive the target item kind and
    /// the take-parent setting so they can mirror GetProjectItem.
    /// </summary>
    public interface ICustomProjectItemProvider
    {
      RdUsageGroupTextAndIcon? GetUsageGroup(IOccurrence occurrence, ProjectItemKind kind, bool takeParent);
    }

    private readonly ProjectModelElementPresentationService myPresentationService;
    private readonly IEnumerable<ICustomProjectItemProvider> myExternalProviders;
    private readonly PopupWindowContextSource myPopupWindowContextSource;
    private readonly IconHost myIconHost;
    /// <summary>
    /// GetProjectItem walks up the folder chain until it reaches an item of this kind.
    /// </summary>
    private readonly ProjectItemKind myTargetItemKind;
    private readonly OccurrenceInformationManager myOccurrenceInformationManager;
    /// <summary>
    /// When set, the rule groups by the parent of the matched item rather than the item itself.
    /// </summary>
    private readonly bool myTakeParent;

    public string RuleId { get; }
    public string Name { get; }
    public IconId IconId { get; }
    public bool IsSeparable { get; }
    public bool IsNavigateable => true;
    public bool Configurable => true;
    public bool PriorityDependsOnUsages => false;

    public ProjectItemRule(IconHost iconHost, string ruleId, string name, IconId iconId, ProjectItemKind targetItemKind,
        OccurrenceInformationManager occurrenceInformationManager, bool isSeparable, ProjectModelElementPresentationService projectModelElementPresentationService,
        IMainWindowPopupWindowContext windowPopupWindowContext, IEnumerable<ICustomProjectItemProvider> externalProviders, double sortingPriority, bool takeParent = false)
    {
      RuleId = ruleId;
      Name = name;
      IconId = iconId;
      IsSeparable = isSeparable;
      SortingPriority = sortingPriority;
      myIconHost = iconHost;
      myTargetItemKind = targetItemKind;
      myOccurrenceInformationManager = occurrenceInformationManager;
      myTakeParent = takeParent;
      myPresentationService = projectModelElementPresentationService;
      myExternalProviders = externalProviders;
      // Only the context source is kept; Navigate passes it along when opening the item.
      myPopupWindowContextSource = windowPopupWindowContext.Source;
    }

    /// <summary>
    /// Same provider-first order as ElementRule.CreateModel; the default text is the item's
    /// presentable project path, and an unresolved item produces an empty-text group.
    /// </summary>
    public RdUsageGroup CreateModel(IOccurrence occurrence, IOccurrenceBrowserDescriptor descriptor = null)
    {
      foreach (var externalProvider in myExternalProviders)
      {
        RdUsageGroupTextAndIcon? maybeResult = externalProvider.GetUsageGroup(occurrence, myTargetItemKind, myTakeParent);
        if (maybeResult != null)
          return new RdUsageGroup(RuleId, maybeResult.Value.Text, maybeResult.Value.Icon, 0, false);
      }

      var item = GetProjectItem(occurrence);
      if (item == null)
        return new RdUsageGroup(RuleId, string.Empty, null, 0, false);

      return new RdUsageGroup(RuleId, item.GetPresentableProjectPath(), myIconHost.Transform(myPresentationService.GetIcon(item)), 0, false);
    }

    public void Navigate(IOccurrence occurrence)
    {
      var item = GetProjectItem(occurrence);
      item?.Navigate(myPopupWindowContextSource, true);
    }

    public bool DefaultValue => true;

    public IDeclaredElement GetDeclaredElement(IOccurrence occurrence) => null;

    /// <summary>
    /// Resolves the project element at the occurrence and climbs to the nearest item, starting with
    /// the item itself, whose kind equals myTargetItemKind.
    /// </summary>
    public IProjectItem GetProjectItem(IOccurrence occurrence)
    {
      var node = myOccurrenceInformationManager.GetProjectModelElementEnvoy(occurrence);
      if (node == null)
        return null;

      var item = node.GetValidProjectElement() as IProjectItem;
      // Example: with a folder target kind and an occurrence in a file, the file does not match,
      // so the walk moves to its parent folder and stops there. If no ancestor matches, item ends
      // as null and the method returns null.
      while (item != null && item.Kind != myTargetItemKind)
        item = item.ParentFolder;

      // With myTakeParent, the folder from the example is replaced by its own parent; a matched
      // item at the top of the chain can become null here.
      if (item != null && myTakeParent)
        item = item.ParentFolder;

      return item;
    }

    public double SortingPriority { get; }
  }

  /// <summary>
  /// A grouping rule based on the occurrence kind - where the occurrence appears/is used, e.g. in imports, with_read_access, can_be_implicit
  /// </summary>
  public sealed class OccurrenceTypeRule : IRiderUsageGroupingRule
  {
    private readonly OccurrenceKindManager myOccurrenceKindManager;

    public OccurrenceTypeRule(ISolution solution, double sortingPriority)
    {
      SortingPriority = sortingPriority;
      myOccurrenceKindManager = OccurrenceKindManager.GetInstance(solution);
    }

    public string RuleId => "OccurrenceType";
    public string Name => Strings.UsageGrouping_OccurrenceType_Text;
    public IconId IconId => null;
    public bool IsSeparable => false;
    public bool IsNavigateable => false;
    public bool Configurable => true;
    public bool PriorityDependsOnUsages => false;

    public RdUsageGroup CreateModel(IOccurrence occurrence, IOccurrenceBrowserDescriptor descriptor = null)
    {
      // Only kinds on the semantic axis take part; kinds on other axes are ignored.
      var kinds = myOccurrenceKindManager.GetOccurrenceKinds(occurrence);
      OccurrenceKind topmostKind = null;
      foreach (var kind in kinds)
      {
        if (kind.Axis == OccurrenceKindClassificationAxis.Semantic)
        {
          // At most two semantic kinds are expected, and they must differ in IsPrimary; two of the
          // same primacy trip this assertion.
          Assertion.Assert(topmostKind == null || topmostKind.IsPrimary ^ kind.IsPrimary, "An occurrence has more than one type: {0} and {1}, and they both are of same priority", topmostKind, kind);
          // A non-primary kind replaces a primary one, but never the reverse. Example: kinds
          // [primary A, non-primary B] yield B, and [non-primary B, primary A] also yield B.
          if (topmostKind == null || topmostKind.IsPrimary && !kind.IsPrimary)
            topmostKind = kind;
        }
      }

      // Occurrences without any semantic kind fall into the Other group.
      topmostKind = topmostKind ?? OccurrenceKind.Other;
      // The group text is the kind's ToString value, with no icon and priority 0.
      return new RdUsageGroup(RuleId, topmostKind.ToString(), null, 0, false);
    }

    /// <summary>
    /// IsNavigateable is false, so callers are expected not to navigate through this rule.
    /// </summary>
    public void Navigate(IOccurrence occurrence) => throw new NotSupportedException();
    public bool DefaultValue => false;

    public IDeclaredElement GetDeclaredElement(IOccurrence occurrence) => null;
    public IProjectItem GetProjectItem(IOccurrence occurrence) => null;

    public double SortingPriority { get; }
  }

  /// <summary>
  /// A grouping rule based on the section of the occurrence - Files, Types, Assemblies, Not in Code etc
  /// </summary>
  public sealed class SectionTypeRule : IRiderUsageGroupingRule
  {
    private readonly OccurrenceSectionsManager myOccurrenceSectionsManager;

    /// <summary>
    /// The icon is identified by a frontend resource path, not a backend icon.
    /// </summary>
    public IconId IconId { get; } = new FrontendIconId("rider/actions/groupByKind.svg");

    public SectionTypeRule(ISolution solution, double sortingPriority)
    {
      SortingPriority = sortingPriority;
      myOccurrenceSectionsManager = OccurrenceSectionsManager.GetInstance(solution);
    }

    public string RuleId => "SectionType";
    public string Name => Strings.UsageGrouping_SectionType_Text;
    public bool IsSeparable => false;
    public bool IsNavigateable => false;
    public bool Configurable => true;
    public bool PriorityDependsOnUsages => false;
    public double SortingPriority { get; }

    /// <summary>
    /// Unlike the other rules, this one uses the descriptor to pick the section, takes its priority
    /// from the section id, and passes true for the final flag.
    /// </summary>
    public RdUsageGroup CreateModel(IOccurrence occurrence, IOccurrenceBrowserDescriptor descriptor)
    {
      var sectionId = myOccurrenceSectionsManager.GetSingleGroupingSectionId(occurrence, descriptor);
      // The section id is turned into display text through the localizer, not through its
      // ToString.
      var name = RiderUsageLocalizer.ToLocalizedString(sectionId);
      return new RdUsageGroup(RuleId, name, null, sectionId.Priority, true);
    }

    public void Navigate(IOccurrence occurrence) => throw new NotSupportedException();

    public bool DefaultValue => true;

    public IDeclaredElement GetDeclaredElement(IOccurrence occurrence) => null;
    public IProjectItem GetProjectItem(IOccurrence occurrence) => null;
  }
}
