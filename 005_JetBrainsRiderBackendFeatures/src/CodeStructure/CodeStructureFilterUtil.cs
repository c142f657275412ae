/*
 * Builds the six filter states attached to each code structure tree node, each filter Active or
 * Disabled, always in one fixed order. GotoTreeBuilder calls FindFiltersFor for every goto item,
 * passing the item's tag as a type member and whether the item comes from a related file.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Features.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Filter = JetBrains.Rider.Model.Filter;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  public static class CodeStructureFilterUtil
  {
    /// <summary>
    /// Creates simplified list of filters to store in presentableGotoItems or default treeNodes
    /// </summary>
    [NotNull]
    public static List<Filter> FindFiltersFor([CanBeNull] ITypeMember member, bool inRelatedFile)
    {
      // A null member, such as a tag that is not a type member, gets every filter disabled, even
      // the related-file one when inRelatedFile is true.
      if (member == null)
      {
        return DisabledFilters;
      }
      
      Logger.Assert(member.IsValid(), "member.IsValid()");

      // Example: a private method in a related file gives related, non-public and method Active
      // and the other three Disabled.
      return new List<Filter>
      {
        inRelatedFile ? RiderCodeStructureFilters.RelatedMembersFilter.Active : RiderCodeStructureFilters.RelatedMembersFilter.Disabled,
        IsNonPublic(member) ? RiderCodeStructureFilters.NonPublicMembersFilter.Active : RiderCodeStructureFilters.NonPublicMembersFilter.Disabled,
        member is IEvent ? RiderCodeStructureFilters.EventMembersFilter.Active : RiderCodeStructureFilters.EventMembersFilter.Disabled,
        member is IMethod ? RiderCodeStructureFilters.MethodMembersFilter.Active : RiderCodeStructureFilters.MethodMembersFilter.Disabled,
        member is IProperty ? RiderCodeStructureFilters.PropertyMembersFilter.Active : RiderCodeStructureFilters.PropertyMembersFilter.Disabled,
        member is IField ? RiderCodeStructureFilters.FieldMembersFilter.Active : RiderCodeStructureFilters.FieldMembersFilter.Disabled
      };
    }

    private static bool IsNonPublic(ITypeMember member)
    {
      // Every domain type other than PUBLIC counts as non-public.
      return member.AccessibilityDomain.DomainType != AccessibilityDomain.AccessibilityDomainType.PUBLIC;
    }

    /// <summary>
    /// A new list is built on each read, so a caller can change it without affecting other nodes.
    /// </summary>
    public static List<Filter> DisabledFilters => new List<Filter>
    {
      RiderCodeStructureFilters.RelatedMembersFilter.Disabled,
      RiderCodeStructureFilters.NonPublicMembersFilter.Disabled,
      RiderCodeStructureFilters.EventMembersFilter.Disabled,
      RiderCodeStructureFilters.MethodMembersFilter.Disabled,
      RiderCodeStructureFilters.PropertyMembersFilter.Disabled,
      RiderCodeStructureFilters.FieldMembersFilter.Disabled
    };
  }
}
