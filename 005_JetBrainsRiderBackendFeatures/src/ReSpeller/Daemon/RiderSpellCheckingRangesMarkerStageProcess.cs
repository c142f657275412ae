/*
 * Turns the spelling and grammar data from a text-extraction stage into marker highlightings. Each
 * orthography item becomes one range-to-spell-check highlighting. Each grammar item that has
 * pieces and a valid whole range becomes one range-to-grammar-check highlighting. In both passes,
 * an item is dropped when its comment text parses with IsDisable set. Every highlighting goes into
 * one FilteringHighlightingConsumer, and all of them are committed together in a single result at
 * the end of Execute.
 */
using System;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes;
using JetBrains.MelbeTra.Features.ReSpeller.Analyzers;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon.TextExtraction;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon;

/// <summary>
/// Declares both highlighting types that Execute can produce.
/// </summary>
[HighlightingSource(HighlightingTypes = new[]
    { typeof(RiderRangeToSpellCheckHighlighting), typeof(RiderRangeToGrammarCheckHighlighting) })]
public class RiderSpellCheckingRangesMarkerStageProcess : IDaemonStageProcessWithPsiFile
{
    private readonly ITextExtractionDaemonStageProcess myTextExtractionStage;
    private readonly IContextBoundSettingsStore mySettingsStore;
    private readonly ILogger myLogger;

    public RiderSpellCheckingRangesMarkerStageProcess(
        IDaemonProcess daemonProcess,
        ITextExtractionDaemonStageProcess textExtractionStage,
        IContextBoundSettingsStore settingsStore,
        ILogger logger)
    {
        myTextExtractionStage = textExtractionStage;
        mySettingsStore = settingsStore;
        myLogger = logger;
        DaemonProcess = daemonProcess;
    }

    public IDaemonProcess DaemonProcess { get; }

    // Taken from the extraction stage, so both stages work on the same PSI file; Execute allows
    // for it being null.
    public IFile File => myTextExtractionStage.File;

    public void Execute(Action<DaemonStageResult> committer)
    {
        // Returning here means the committer is never called, so this pass commits no result.
        if (File == null || !File.IsValid())
            return;
        
        // A single consumer gathers the output of both loops, so spelling and grammar
        // highlightings reach the committer in one result.
        var highlightingConsumer = new FilteringHighlightingConsumer(DaemonProcess.SourceFile, File, mySettingsStore);

        // OfType keeps only the Rider-specific spell checker data; any other ISpellCheckerData
        // item is skipped without a message.
        foreach (var item in myTextExtractionStage.GrammarAndSpellingData.OrthographyDatum.OfType<IRiderSpellCheckerData>())
        {
            var documentRange = item.Node.GetDocumentRange();
            // Only comment-context items are tested for IsDisable. Items in other contexts, and
            // comment items whose node is not an IComment, are always highlighted.
            if (item.Context == CheckingContext.COMMENT)
            {
                if (item.Node is IComment comment)
                {
                    // The comment text is parsed again for every item; when IsDisable is set, the
                    // item gets no highlighting.
                    var cci = MelbeTraControlConstruct.ParseCommentText(comment.CommentText);
                    if (cci.IsDisable)
                        continue;
                }
            }
            
            myLogger.Trace($"Adding orthography highlighting range at {documentRange}");
            // The word ranges are passed through unchanged; the builder produces them relative to
            // the start of the item's node.
            highlightingConsumer.AddHighlighting(
                new RiderRangeToSpellCheckHighlighting(
                    documentRange,
                    item.Context,
                    item.WordsRanges));
        }

        foreach (var item in myTextExtractionStage.GrammarAndSpellingData.GrammarDatum.OfType<RiderGrammarCheckerData>())
        {
            // A grammar item with no pieces has nothing to check, so it is skipped before the
            // range test.
            if (item.Ranges.Length == 0)
                continue;

            // Items whose whole range is invalid are dropped without any trace message.
            if (item.Range.IsValid())
            {
                // Unlike the spelling loop, both STRING and COMMENT contexts reach the IsDisable
                // test. Only the first tree node is examined, and only when it is an IComment.
                if (item.Context is CheckingContext.STRING or CheckingContext.COMMENT)
                {
                    if (item.TreeNodes.FirstOrDefault() is IComment comment)
                    {
                        var cci = MelbeTraControlConstruct.ParseCommentText(comment.CommentText);
                        if (cci.IsDisable)
                            continue;
                    }
                }
                
                var range = item.Range;
                myLogger.Trace($"Adding grammar highlighting range at {range}");
                highlightingConsumer.AddHighlighting(
                    new RiderRangeToGrammarCheckHighlighting(
                        range,
                        item.Context,
                        item));
            }
        }

        // Called once, after both loops, with every collected highlighting.
        committer(new DaemonStageResult(highlightingConsumer.CollectHighlightings()));
    }
}
