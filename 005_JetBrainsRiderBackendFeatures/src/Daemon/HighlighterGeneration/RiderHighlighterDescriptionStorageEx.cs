/*
 * Builds the text of generated files from the highlighter descriptions in a storage. Descriptions
 * are read per highlighter group, filtered, and rendered by a printer the caller supplies. They
 * are then joined with the prologue, separators and epilogue taken from the file-data object. One
 * method keeps the group structure, with a prologue and epilogue per group; the other flattens all
 * groups into one list sorted by external name.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration
{
  public static class RiderHighlighterDescriptionStorageEx
  {
    [Pure]
    public static string GenerateGroupedItemsFileContent(
      this IRiderHighlighterDescriptionStorage storage,
      GeneratedFileWithGroupedItems generatedFileData,
      Func<RiderHighlighterDescription, string> highlighterDescriptionPrinter,
      Func<RiderHighlighterDescription, bool> valueFilter = null)
    {
      // A missing filter keeps every description.
      if (valueFilter == null)
        valueFilter = x => true;
      // Groups that are empty after filtering are dropped, which keeps the [0] and Count - 1
      // indexing below valid.
      var groupedDescriptions =
        storage.HighlighterGroups.Select(x => storage.GetDescriptions(x)
                .Where(valueFilter)
                .ToList())
          .Where(x => !x.IsEmpty())
          .ToList();

      var builder = new StringBuilder(generatedFileData.Prologue);

      for (var i = 0; i < groupedDescriptions.Count; i++)
      {
        var groupedDescription = groupedDescriptions[i];

        // Every item in a list comes from the same storage group, so the first item's settings
        // group picks the group prologue and epilogue.
        var settingsGroup = groupedDescription[0].SettingsGroup;
        builder.Append(generatedFileData.GetGroupPrologue(settingsGroup));

        // Separators go only between items: for A, B, C the output is A sep B sep C, because the
        // last item is printed after the loop with no separator.
        for (var j = 0; j < groupedDescription.Count - 1; j++)
        {
          builder.Append(highlighterDescriptionPrinter(groupedDescription[j]));
          builder.Append(generatedFileData.ItemSeparator);
        }

        builder.Append(highlighterDescriptionPrinter(groupedDescription[groupedDescription.Count - 1]));
        builder.Append(generatedFileData.GetGroupEpilogue(settingsGroup));
       
        if (i < groupedDescriptions.Count - 1)
        {
          builder.Append(generatedFileData.GroupSeparator);
        }
      }

      builder.Append(generatedFileData.Epilogue);

      return builder.ToString();
    }

    [Pure]
    public static string GenerateItemsFileContent(
      this IRiderHighlighterDescriptionStorage storage,
      GeneratedFileWithItems generatedFileData,
      Func<RiderHighlighterDescription, string> highlighterDescriptionPrinter,
      Func<RiderHighlighterDescription, bool> valueFilter = null)
    {
      if (valueFilter == null)
        valueFilter = x => true;
      // Groups are flattened into one list, so group boundaries play no part here.
      var groupedDescriptions =
        storage.HighlighterGroups.SelectMany(x => storage.GetDescriptions(x)
                .Where(valueFilter))
          .ToList();


      // The ordinal comparison of the substitutes' external names gives an order that does not
      // depend on the culture.
      groupedDescriptions.Sort((x,y)=>String.Compare(
        x.GetDescriptionSubstitute().ExternalName,
        y.GetDescriptionSubstitute().ExternalName,
        StringComparison.Ordinal));
        

      var builder = new StringBuilder(generatedFileData.Prologue);

      foreach (var highlighterDescription in groupedDescriptions)
      {
        // Unlike the grouped variant, every item is followed by a separator, including the last:
        // three items give A sep B sep C sep, then the epilogue.
        builder.Append(highlighterDescriptionPrinter(highlighterDescription));
        builder.Append(generatedFileData.ItemSeparator);
      }

      builder.Append(generatedFileData.Epilogue);

      return builder.ToString();
    }
  }
}
