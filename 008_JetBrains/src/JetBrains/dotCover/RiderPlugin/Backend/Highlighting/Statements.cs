/*
 * Works out which coverage highlighters in a document must be removed or refreshed after a
 * coverage change. The constructor does all the work, comparing the event's changed statement
 * ranges and changed method nodes with the document's current backgrounds and line markers. The
 * highlighting mode decides which kinds go. The removal sets are filled first, because each update
 * set excludes anything already marked for removal. Unless EverythingChanged is set, the four sets
 * are merged into one combined set for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface;
using JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting
{
    public class Statements
    {
        public readonly JetHashSet<StatementId> StatementsToRemoveLineMarkers= new JetHashSet<StatementId>();
        public readonly JetHashSet<StatementId> StatementsToRemoveBackgrounds= new JetHashSet<StatementId>();
        public readonly JetHashSet<StatementId> StatementsToUpdateLineMarkers= new JetHashSet<StatementId>();
        public readonly JetHashSet<StatementId> StatementsToUpdateBackgrounds= new JetHashSet<StatementId>();
        public readonly JetHashSet<StatementId> StatementsToRemoveOrUpdateHighlighters= new JetHashSet<StatementId>();
       
        /// <summary>
        /// True when either change list in the event is null, meaning the event gives no
        /// fine-grained detail. In that case the combined set below stays empty.
        /// </summary>
        public readonly bool EverythingChanged;
        
        internal Statements(CoverageChangedEventArgs args, DocumentHighlightersInfo validDocumentInfo, HighlightingMode highlightingMode)
        {
            if (args.StatementsWithChangedRanges == null)
            {
                // With no list of changed ranges, no update sets are computed; every existing
                // background and line marker is marked for removal instead.
                EverythingChanged = true;
                StatementsToRemoveBackgrounds.AddRange(validDocumentInfo.StatementBackgrounds.Keys);
                StatementsToRemoveLineMarkers.AddRange(validDocumentInfo.StatementLineMarkers.Keys);
            }
            else
            {
                // With line markers only all backgrounds go, whatever changed; otherwise only
                // statements whose ranges moved lose theirs.
                if (highlightingMode == HighlightingMode.LineBoomarksOnly)
                {
                    StatementsToRemoveBackgrounds.AddRange(validDocumentInfo.StatementBackgrounds.Keys);
                }
                else if (args.StatementsWithChangedRanges.Count > 0)
                {
                    StatementsToRemoveBackgrounds.AddRange(args.StatementsWithChangedRanges);
                }

                if (highlightingMode == HighlightingMode.HighlightersOnly)
                {
                    StatementsToRemoveLineMarkers.AddRange(validDocumentInfo.StatementLineMarkers.Keys);
                }
                else if (args.StatementsWithChangedRanges.Count > 0)
                {
                    // Each moved statement pulls in the statements that
                    // GetStatementsWithCommonLineMarkers returns for it. For example, if
                    // statements A and B share a marker and only A moved, both A and B are placed
                    // in the removal set.
                    var statementsWithCommonLineMarkers =
                        args.StatementsWithChangedRanges.SelectMany(id =>
                            validDocumentInfo.GetStatementsWithCommonLineMarkers(id));

                    StatementsToRemoveLineMarkers.AddRange(statementsWithCommonLineMarkers);
                }
                
                // A null list of changed nodes means every surviving background and line marker is
                // refreshed, and EverythingChanged is set even though the ranges were known.
                if (args.NodesWithChangedCoverageDetails == null)
                {
                    EverythingChanged = true;
                    StatementsToUpdateBackgrounds.AddRange(validDocumentInfo.StatementBackgrounds.Keys.Where(id =>
                        !StatementsToRemoveBackgrounds.Contains(id)));
                    StatementsToUpdateLineMarkers.AddRange(validDocumentInfo.StatementLineMarkers.Keys.Where(id =>
                        !StatementsToRemoveLineMarkers.Contains(id)));
                }
                else if (args.NodesWithChangedCoverageDetails.Count > 0)
                {
                    // Only statements whose MethodNodeId is among the changed nodes are updated,
                    // and removed ones are filtered out, so no statement is in both a remove set
                    // and an update set. For example, with backgrounds in methods M1 and M2,
                    // changed nodes {M1} and no removals, only M1's statements update.
                    StatementsToUpdateBackgrounds.AddRange(validDocumentInfo.StatementBackgrounds.Keys.Where(id =>
                        !StatementsToRemoveBackgrounds.Contains(id) &&
                        args.NodesWithChangedCoverageDetails.Contains(id.MethodNodeId)));
                    StatementsToUpdateLineMarkers.AddRange(validDocumentInfo.StatementLineMarkers.Keys.Where(id =>
                        !StatementsToRemoveLineMarkers.Contains(id) &&
                        args.NodesWithChangedCoverageDetails.Contains(id.MethodNodeId)));
                }
            }

            // The union is built only in the fine-grained case. Because it is a hash set, a
            // statement listed for both background and line-marker work appears once.
            if (!EverythingChanged)
            {
                StatementsToRemoveOrUpdateHighlighters.AddRange(StatementsToRemoveBackgrounds);
                StatementsToRemoveOrUpdateHighlighters.AddRange(StatementsToRemoveLineMarkers);
                StatementsToRemoveOrUpdateHighlighters.AddRange(StatementsToUpdateBackgrounds);
                StatementsToRemoveOrUpdateHighlighters.AddRange(StatementsToUpdateLineMarkers);
            }
        }
    }
}
