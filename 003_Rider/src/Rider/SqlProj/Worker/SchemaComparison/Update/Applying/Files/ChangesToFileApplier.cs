/*
 * Turns the text requests gathered during processing into edited file contents and stores the
 * resulting file changes in the apply results. Remove and replace requests are grouped per file
 * and merged so that nested ranges are dropped. They are then applied from the highest offset
 * down, and append requests are applied after that. All edits go through one FileContentManager,
 * so each file's buffer is shared across the whole pass.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files.Utils;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files
{
    [UsedImplicitly]
    internal class ChangesToFileApplier : IChangesApplier
    {
        private readonly ILog myLogger;

        public ChangesToFileApplier(ILog logger)
        {
            myLogger = logger;
        }

        public void ApplyChanges(ProjectUpdateContext context, ProcessingState processingState, ApplyResults applyResults)
        {
            // Built once per pass, so every change edits the same in-memory buffers that
            // GetResults later reads.
            var contentManager = new FileContentManager(context, processingState);

            // Group by isn't an option as we need create changes to always be
            // applied only after all deletions were applied.

            // Otherwise changes will be invalidated, e.g., line removal will happen with old lines
            // while new that should've been appended were removed as well.
            
            var changeGroups = processingState.RemoveTextRequests
                .Union<IPositionedChangeInFile>(processingState.ReplaceTextRequests)
                .GroupBy(x => x.File);

            // Union also drops requests that compare equal, so an identical remove and replace
            // pair yields one edit.
            foreach (var changeGroup in changeGroups)
            {
                context.CancellationToken.ThrowIfCancellationRequested();

                // Working from the end of the file keeps lower offsets valid, because an edit
                // never shifts text that comes before it.
                foreach (var change in changeGroup.Merge().OrderByDescending(x => x.Offset))
                    ApplySafe(context, change, contentManager);
            }
            
            foreach (var change in processingState.AppendTextRequests)
            {
                context.CancellationToken.ThrowIfCancellationRequested();
                ApplySafe(context, change, contentManager);
            }

            // This must come last, since it snapshots whatever the buffers hold at this point.
            applyResults.FilesChanges = contentManager.GetResults();
        }

        /// <summary>
        /// A failing change is logged and skipped, so the other changes still apply, and a file may
        /// end up partly edited.
        /// </summary>
        private void ApplySafe(ProjectUpdateContext context, IChangeInFile changeInFile, FileContentManager contentManager)
        {
            try
            {
                changeInFile.Apply(contentManager);
            }
            catch (Exception e)
            {
                myLogger.Error($"Could not perform operation on file = {changeInFile}", e);
            }
        }
    }
}
