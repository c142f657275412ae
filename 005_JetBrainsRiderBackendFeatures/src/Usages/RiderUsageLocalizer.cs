/*
 * Turns grouping section ids of usage results into localized display labels. The extension method
 * compares the id with each known section in turn and returns the resource string of the first
 * match. Most sections come from GroupingSectionId, but ObjectExtensions comes from
 * SearchDescriptorSectionProvider. An id that is not listed is logged as an error and returned as
 * its ToString text, so callers still get a non-null label.
 */
using JetBrains.MelbeTra.Feature.Services.Tree.SectionsManagement;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public static class RiderUsageLocalizer
  {
    /// <summary>
    /// Each branch uses ==, so the match depends on how GroupingSectionId defines equality for
    /// these fields. The first equal field wins.
    /// </summary>
    public static string ToLocalizedString(this GroupingSectionId groupingSectionId)
    {
      if (groupingSectionId == GroupingSectionId.DefaultSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Default;
      }
      if (groupingSectionId == GroupingSectionId.GeneratedCodeUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Generated;
      }
      if (groupingSectionId == GroupingSectionId.RelatedElementsSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Related_Symbols;
      }
      if (groupingSectionId == GroupingSectionId.RelatedElementsUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Related_Usages;
      }
      if (groupingSectionId == GroupingSectionId.LateBoundUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Dynamic;
      }
      if (groupingSectionId == GroupingSectionId.DocumentationUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Documentation;
      }
      // The smart and other dynamic sections each have their own resource, separate from
      // LateBoundUsagesSection.
      if (groupingSectionId == GroupingSectionId.SmartDynamicSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_;
      }
      if (groupingSectionId == GroupingSectionId.OtherDynamicSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Dynamic__other_;
      }
      if (groupingSectionId == GroupingSectionId.DependentCodeSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_DependentCode;
      }
      if (groupingSectionId == GroupingSectionId.OtherSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Other;
      }
      if (groupingSectionId == GroupingSectionId.TextualUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Textual;
      }
      if (groupingSectionId == GroupingSectionId.FuzzyTextualUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_;
      }
      if (groupingSectionId == GroupingSectionId.CompiledUsagesSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Compiled;
      }
      // This section is defined by the search descriptor provider rather than by
      // GroupingSectionId, yet it is checked in the same chain.
      if (groupingSectionId == SearchDescriptorSectionProvider.ObjectExtensions)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_Extension_for_objects;
      }
      if (groupingSectionId == GroupingSectionId.MacroBodyUsageSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_MacroBody;
      }
      if (groupingSectionId == GroupingSectionId.InactiveCodeUsageSection)
      {
        return Strings.RiderUsageLocalizer_ToLocalizedString_InactiveCode;
      }

      // Fallback for sections not listed above. The raw ToString text shows up in the UI, and the
      // error log makes the missing mapping visible.
      var result = groupingSectionId.ToString();
      Logger.LogError("Unable to localize GroupingSectionId " + result);
      return result;
    }
  }
}
