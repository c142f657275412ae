/*
 * Feature identifiers passed to IDotCoverStatistics.DotCoverEngaged to report which part of
 * dotCover was used.
 */
namespace JetBrains.dotCover.Model.Interface.Statistics
{
    public enum StatsFeature
    {
        UnitTestAnalysis,
        ApplicationAnalysis,
        SnapshotImport,
        /// <summary>
        /// Kept apart from SnapshotImport so imports via file association report separately.
        /// </summary>
        SnapshotImportViaFileAssociation,
        SnapshotExport,
        UnityPlugin,
        StatusBar,
        ContinuousTesting,
        DocumentSummary,
        CodeVision,
        HighlightingGutter,
        CoverageTree,
        HotSpots,
        ReverseCoveragePopup,
        Navigation,
        Reporting,
        OptionPages,
        FilterEditor,
    }
}
