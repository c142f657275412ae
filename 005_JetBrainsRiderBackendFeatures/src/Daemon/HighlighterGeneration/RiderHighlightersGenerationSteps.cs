/*
 * Collects highlighter descriptions once from the host, then writes generated Kotlin sources and
 * light and dark color-scheme XML files to fixed absolute paths, overwriting whatever is already
 * there. The constructor does all of this work. Each private step writes files with
 * File.WriteAllText from text built by the public static builders, so the builders can also
 * produce text without touching disk. Most builders pass the storage a file-layout object from
 * GeneratedFilesData, a per-description formatter and an optional filter. The
 * registered-highlighters file is put together by joining five such sections between one prologue
 * and one epilogue.
 */
using System.IO;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class RiderHighlightersGenerationSteps
  {
    /// <summary>
    /// An absolute Windows path to a local checkout. Every output path below is built from it by
    /// compile-time concatenation, so the trailing backslash is required.
    /// </summary>
    private const string DotnetProductsRepo = @"C:\Work\dotnet-products\";

    private const string
      FrontendGeneratedFilesPath = DotnetProductsRepo + @"Rider\rider\src\com\jetbrains\rider\daemon\generated\";

    private const string MelbeTraAttributesIdsFilePath =
      FrontendGeneratedFilesPath + "MelbeTraAttributesIds.kt";

    private const string TextAttributesKeysFilePath = FrontendGeneratedFilesPath + "RiderTextAttributeKeys.kt";

    private const string AllHighlighterManipulationStructuresFilePath =
      FrontendGeneratedFilesPath + "StaticallyRegisteredHighlighters.kt";

    private const string IdeaColorSettingsPagesFilePath =
      FrontendGeneratedFilesPath + "GeneratedHighlighterColorSettingsPages.kt";

    private const string ColorSchemesPath = DotnetProductsRepo + @"Rider\rider\resources\colorSchemes\";
    private const string DefaultColorSchemeFilePath = ColorSchemesPath + "melbetra_light_generated.xml";
    private const string DarculaColorSchemeFilePath = ColorSchemesPath + "melbetra_dark_generated.xml";
    private const string IdeaDefaultColorSchemeFilePath = ColorSchemesPath + "default_generated.xml";
    private const string IdeaDarculaColorSchemeFilePath = ColorSchemesPath + "darcula_generated.xml";


    /// <summary>
    /// Construction is the whole run: descriptions are collected once and the same storage feeds
    /// every step. An I/O exception from any write, such as a missing directory, propagates out of
    /// the constructor, so files already written remain on disk while later ones are not produced.
    /// </summary>
    public RiderHighlightersGenerationSteps(RiderHighlighterCollectorHost collectorHost)
    {
      var storage = collectorHost.CollectDescriptions();

      // The steps read the storage independently. Their order matters only in deciding which files
      // exist if a later write throws.
      GenerateStorageDump(storage);
      GenerateMelbeTraColorSchemes(storage);
      GenerateIdeaColorSchemes(storage);
      GenerateAttributesIdsForTests(storage);
      GenerateColorSettingsPages(storage);
    }

    private static void GenerateAttributesIdsForTests(IRiderHighlighterDescriptionStorage storage)
    {
      File.WriteAllText(MelbeTraAttributesIdsFilePath, GenerateMelbeTraAttributesIds(storage));
    }

    private static void GenerateColorSettingsPages(IRiderHighlighterDescriptionStorage storage)
    {
      File.WriteAllText(IdeaColorSettingsPagesFilePath, GenerateIdeaColorSettingPageFileContent(storage));
    }


    private static void GenerateStorageDump(IRiderHighlighterDescriptionStorage storage)
    {
      File.WriteAllText(TextAttributesKeysFilePath, GenerateTextAttributesKeysFile(storage));

      File.WriteAllText(AllHighlighterManipulationStructuresFilePath,
        GenerateAllHighlighterManipulationStructures(storage));
    }

    private static void GenerateMelbeTraColorSchemes(IRiderHighlighterDescriptionStorage storage)
    {
      File.WriteAllText(DefaultColorSchemeFilePath, GenerateMelbeTraColorScheme(storage, false));
      File.WriteAllText(DarculaColorSchemeFilePath, GenerateMelbeTraColorScheme(storage, true));
    }

    private static void GenerateIdeaColorSchemes(IRiderHighlighterDescriptionStorage storage)
    {
      File.WriteAllText(IdeaDefaultColorSchemeFilePath, GenerateIdeaNativeColorScheme(storage, false));
      File.WriteAllText(IdeaDarculaColorSchemeFilePath, GenerateIdeaNativeColorScheme(storage, true));
    }


    /// <summary>
    /// Emits one Kotlin val per description, limited to info-type owners, in one of three forms.
    /// Take an ID Foo with external name X. With no fallback it becomes val Foo = key("X"). With
    /// fallback Bar that is not replacing, it becomes val Foo = key("X", Bar). When
    /// ReplaceWithFallback is set, it becomes val Foo: TextAttributesKey = Bar.
    /// </summary>
    public static string GenerateTextAttributesKeysFile(IRiderHighlighterDescriptionStorage storage)
    {
      return storage.GenerateGroupedItemsFileContent(GeneratedFilesData.TextAttributesKeysFile.Instance,
        descriptionGroup =>
        {
          if (descriptionGroup.FallbackDescription == null)
            return $"\r\n" +
                   $"    val {descriptionGroup.HighlighterID} = key(\"{descriptionGroup.ExternalName}\")";

          // The fallback is passed through GetDescriptionSubstitute before its name is taken, so
          // the emitted name is the substitute's, not the original fallback's.
          var fallbackDescription = descriptionGroup.FallbackDescription.GetDescriptionSubstitute();
          // IDEA descriptions name a declaration in a platform colors class. If no class resolves
          // the ID, the lookup returns null, and C# interpolation writes an empty string in its
          // place.
          var fallbackName = fallbackDescription.IsIdeaDescription
            ? IdeaAttributesFieldNamesUtil.AttributeIdToDeclaration(fallbackDescription.AttributeId)
            : fallbackDescription.HighlighterID;

          if (!descriptionGroup.ReplaceWithFallback)
            return $"\r\n" +
                   $"    val {descriptionGroup.HighlighterID} = key(\"{descriptionGroup.ExternalName}\", {fallbackName})";

          return $"\r\n" +
                 $"    val {descriptionGroup.HighlighterID}: TextAttributesKey = {fallbackName}";
        }, RiderHighlighterDescriptionFilters.InfoTypeOwner);
    }

    public static string GenerateAllHighlighterManipulationStructures(IRiderHighlighterDescriptionStorage storage)
    {
      var fileStructure = GeneratedFilesData.RegisteredHighlightersFile.Instance;

      // Sections are joined in this fixed order. Each builder wraps its own items in its section
      // layout, and only the outer prologue and epilogue come from the file layout.
      return fileStructure.Prologue +
             GenerateInfoTypesStaticCache(storage) +
             GeneratePropertiesDeclarations(storage) +
             GenerateStaticallyRegisteredHighlightersCache(storage) +
             GenerateCommonTagToDescriptionMapFileContent(storage) +
             GenerateNotRecyclableHighlightersSet(storage) +
             fileStructure.Epilogue;
    }

    public static string GenerateInfoTypesStaticCache(IRiderHighlighterDescriptionStorage storage)
    {
      var groupStructure = GeneratedFilesData.RegisteredHighlightersFile.InfoTypesStaticCacheContent;
      var textAttributesClass = GeneratedFilesData.TextAttributesKeysFile.Instance.ClassName;

      return storage.GenerateGroupedItemsFileContent(groupStructure,
        description =>
        {
          // The severity enum member name is lowercased to form the Kotlin call. A member named
          // WARNING, for example, produces warning(RiderTextAttributeKeysClass.Foo), where the
          // class name comes from the keys-file layout.
          var highlighterMethod = description.AttributeId.GetSeverity().ToString().ToLower();
          return $"\r\n" +
                 $"            {highlighterMethod}({textAttributesClass}.{description.HighlighterID})";
        },
        RiderHighlighterDescriptionFilters.InfoTypeOwner);

    }


    public static string GeneratePropertiesDeclarations(IRiderHighlighterDescriptionStorage storage)
    {
      // The lambda captures this counter and increments it once per formatted item, so values
      // start at 0 and follow the order in which the storage invokes the formatter. Each call of
      // this method restarts the numbering at 0.
      var counter = 0;
      var groupStructure = GeneratedFilesData.RegisteredHighlightersFile.PropertyDeclarations.PropertyDeclarationsContent;
      // No filter is passed here, unlike the info-type sections.
      return storage.GenerateGroupedItemsFileContent(groupStructure,
        d => $"\r\n" +
             $"    val {d.HighlighterID} = {counter++}");
    }

    public static string GenerateMelbeTraAttributesIds(IRiderHighlighterDescriptionStorage storage)
    {
      var fileStructure = GeneratedFilesData.MelbeTraAttributesIds.Content;

      // Each entry pairs the highlighter ID with its quoted attribute ID, as in val Foo =
      // reg("ATTR").
      return storage.GenerateGroupedItemsFileContent(fileStructure, d =>
        $"\r\n" +
        $"    val {d.HighlighterID} = reg(\"{d.AttributeId}\")");
    }

    public static string GenerateStaticallyRegisteredHighlightersCache(IRiderHighlighterDescriptionStorage storage)
    {
      var groupStructure =
        GeneratedFilesData.RegisteredHighlightersFile.StaticallyRegisteredHighlightersCache;

      // Emits quoted attribute IDs, one per line, with no filter.
      return storage.GenerateGroupedItemsFileContent(groupStructure,
        d => $"\r\n" +
             $"            \"{d.AttributeId}\"");
    }

    public static string GenerateCommonTagToDescriptionMapFileContent(IRiderHighlighterDescriptionStorage storage)
    {
      var groupStructure = GeneratedFilesData.RegisteredHighlightersFile.CommonTagToDescriptionMapFile;
      var textAttributesClass = GeneratedFilesData.TextAttributesKeysFile.Instance.ClassName;

      // Uses the same InfoTypeOwner filter as GenerateTextAttributesKeysFile, whose vals these map
      // entries reference by HighlighterID.
      return storage.GenerateGroupedItemsFileContent(groupStructure,
        d => $"\r\n" +
             $"            \"{d.HighlighterID}\" to {textAttributesClass}.{d.HighlighterID}",
        RiderHighlighterDescriptionFilters.InfoTypeOwner);
    }

    public static string GenerateNotRecyclableHighlightersSet(IRiderHighlighterDescriptionStorage storage)
    {
      var groupStructure = GeneratedFilesData.RegisteredHighlightersFile.NotRecyclableHighlighters;

      // The filter is an inline predicate that keeps only descriptions marked NotRecyclable.
      return storage.GenerateGroupedItemsFileContent(groupStructure,
        d => $"\r\n" +
             $"            {d.HighlighterID}",
        descriptions => descriptions.NotRecyclable);
    }


    public static string GenerateMelbeTraColorScheme(IRiderHighlighterDescriptionStorage storage, bool isDark)
    {
      var fileDataStructure = GeneratedFilesData.ColorSchemeXmlFile.Instance;
      // Uses the flat item layout with no groups. The light and dark schemes differ only in the
      // isDark flag passed to PrintSchemeEntry.
      return storage.GenerateItemsFileContent(fileDataStructure,
        d => RiderColorSchemeGenerationUtil.PrintSchemeEntry(d, isDark),
        RiderHighlighterDescriptionFilters.MelbeTraSchemeApplicable);
    }

    public static string GenerateIdeaNativeColorScheme(IRiderHighlighterDescriptionStorage storage, bool isDark)
    {
      var fileDataStructure = GeneratedFilesData.ColorSchemeXmlFile.Instance;
      // This is identical to GenerateMelbeTraColorScheme except for the IdeaSchemeApplicable
      // filter, which selects which descriptions enter the IDEA-native schemes.
      return storage.GenerateItemsFileContent(fileDataStructure,
        d => RiderColorSchemeGenerationUtil.PrintSchemeEntry(d, isDark),
        RiderHighlighterDescriptionFilters.IdeaSchemeApplicable);
    }

    public static string GenerateIdeaColorSettingPageFileContent(IRiderHighlighterDescriptionStorage storage)
    {
      var fileDataStructure = GeneratedFilesData.IdeaColorSettingPageFile.Instance;
      var textAttributesClassName = GeneratedFilesData.TextAttributesKeysFile.Instance.ClassName;
      // Entries begin with a bare newline rather than the CRLF used by the other builders. Each
      // entry pairs the presentable name with its key val.
      return storage.GenerateGroupedItemsFileContent(fileDataStructure,
        d => $"\n                \"{d.PresentableName}\" to {textAttributesClassName}.{d.HighlighterID}",
        RiderHighlighterDescriptionFilters.SettingsPageParticipant);
    }

    public static string GenerateMelbeTraColorSettingPageFileContent(IRiderHighlighterDescriptionStorage storage)
    {
      var fileDataStructure = GeneratedFilesData.MelbeTraColorSettingPageFile.Instance;
      // Entries carry no leading line break of their own, so their separation depends only on the
      // item separator of the page layout.
      return storage.GenerateGroupedItemsFileContent(fileDataStructure,
        d => $"      \"{d.AttributeId}\"",
        RiderHighlighterDescriptionFilters.SettingsPageParticipant);
    }
  }
}
