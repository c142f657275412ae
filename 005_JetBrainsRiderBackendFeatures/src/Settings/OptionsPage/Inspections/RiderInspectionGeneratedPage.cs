/*
 * Builds the Generated Code options page shown under Code Inspection, where users list file masks,
 * code region names and, with a solution open, specific generated files and folders. The two mask
 * lists are separate string-list editors, each backed by a MyStringStore that maps the editor's
 * plain strings onto an indexed settings entry, and the two are grouped side by side. The file and
 * folder editor needs a solution to work with paths, so without one a notice takes its place.
 * Every editor writes through the same OptionsSettingsSmartContext passed to the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Psi.GeneratedCode;
using JetBrains.MelbeTra.Psi.GeneratedCode.Settings;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Inspections
{
    [OptionsPage(PID, "Generated Code", typeof(FeaturesEnvironmentOptionsThemedIcons.GeneratedCode),
        HelpKeyword = "Reference__Options__Code_Inspection__Generated_Code",
        ParentId = "CodeInspection",
        Sequence = 1d,
        NameResourceType = typeof(JetBrains.Rider.Backend.Resources.Strings),
        NameResourceName = nameof(JetBrains.Rider.Backend.Resources.Strings.GeneratedCodeOptionPageTitle))]
    public class RiderInspectionGeneratedPage : CustomSimpleOptionsPage
    {
        public const string PID = "RiderCodeInspectionGeneratedSettings";

        /// <summary>
        /// Adapts one indexed string-to-string settings entry to IStringSetStore, so a list editor
        /// reads and writes plain strings while the setting stays a keyed map.
        /// </summary>
        private class MyStringStore<T> : IStringSetStore
        {
            private readonly OptionsSettingsSmartContext myContext;
            private readonly Expression<Func<T, IIndexedEntry<string, string>>> mySetingsKey;

            public MyStringStore(OptionsSettingsSmartContext context,
                Expression<Func<T, IIndexedEntry<string, string>>> setingsKey)
            {
                myContext = context;
                mySetingsKey = setingsKey;
            }

            /// <summary>
            /// Only the keys are returned and the values are ignored on read, which works because
            /// SetValues stores each string as both key and value.
            /// </summary>
            public IEnumerable<string> EnumerateIndexes()
            {
                return
                    myContext.EnumerateIndexedEntry(mySetingsKey).Select(pair => pair.First);
            }

            /// <summary>
            /// Each item becomes a pair with the same key and value, e.g. "*.generated.cs" is
            /// stored as ("*.generated.cs", "*.generated.cs"), and SetIndexedValues receives the
            /// whole list in one call.
            /// </summary>
            public void SetValues(IEnumerable<string> items)
            {
                myContext.SetIndexedValues(mySetingsKey,
                    items.Select(it =>
                        new Pair<string, string>(it, it)));
            }
        }

        /// <summary>
        /// Settings page for generated code options.
        /// </summary>
        public RiderInspectionGeneratedPage(Lifetime lifetime, OptionsSettingsSmartContext optionsSettingsSmartContext,
            [CanBeNull] ISolution solution = null)
            : base(lifetime, optionsSettingsSmartContext)
        {
            // Both stores share the page's settings context, so edits from either list go through
            // the same options dialog context.
            var generatedFilesMasksStore = new MyStringStore<GeneratedCodeSettingsKey>(optionsSettingsSmartContext,
                GeneratedCodeSettingsAccessor.GeneratedFileMasks);
            var generatedRegionsMasksStore = new MyStringStore<GeneratedCodeSettingsKey>(optionsSettingsSmartContext,
                GeneratedCodeSettingsAccessor.GeneratedCodeRegions);

            var generatedFileMasksOption = new RiderSimpleStringListOption(lifetime,
                JetBrains.Rider.Backend.Resources.Strings.GeneratedFileMasks_Caption,
                generatedFilesMasksStore);
            var generatedRegionsOption = new RiderSimpleStringListOption(lifetime,
                JetBrains.Rider.Backend.Resources.Strings.GeneratedCodeRegions_Caption,
                generatedRegionsMasksStore);
            // The two list options are grouped side by side in one entity instead of being added
            // separately.
            var indexedEntryEditorStringsOption = new RiderSimpleTwoSideOption(lifetime, generatedFileMasksOption,
                generatedRegionsOption);

            // The file set store and option both take the solution, so without one the page only
            // shows this notice in their place.
            if (solution == null)
            {
                AddRichText(new RichText(" Generated directories and files setting is only available with solution opened ",
                    new TextStyle(JetFontStyles.Regular, JetRgbaColors.Black, JetRgbaColors.LightYellow)).TODO());
            }
            else
            {
                // The identity selector keeps each stored string exactly as given.
                var generatedDirsAndFiles =
                    new FileSetStoreImpl<ExcludedFilesSettingsKey, string>(optionsSettingsSmartContext, solution,
                        ExcludedFilesSettingsAccessor.GeneratedFilesAndFolders, item => item);
                var simpleOption =
                    new RiderSimpleFileSetOption(lifetime, solution,
                        JetBrains.Rider.Backend.Resources.Strings.GeneratedFilesAndDirectories_Caption,
                        generatedDirsAndFiles);

                OptionEntities.Add(simpleOption);
            }


            // Added last, so when a solution is open the file set editor comes before the two mask
            // lists.
            OptionEntities.Add(indexedEntryEditorStringsOption);
        }
    }
}
