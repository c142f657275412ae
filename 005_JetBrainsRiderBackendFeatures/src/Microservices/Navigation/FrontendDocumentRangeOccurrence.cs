/*
 * Wraps one frontend reference record, received from the client, as a find-usages occurrence that
 * the backend's occurrence services can list, present and navigate. The constructor derives a
 * line-relative text range and line/column coordinates from the record once. Navigation sends the
 * record's position back to the frontend over the protocol rather than opening a backend document.
 */
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.Platform.RdFramework.Tasks;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.Microservices.Navigation
{
    public class FrontendDocumentRangeOccurrence : IHaveDocumentRangeOccurrence
    {
        /// <summary>
        /// Solution captured at construction and returned by GetSolution; Navigate uses its own
        /// solution argument instead.
        /// </summary>
        private readonly ISolution mySolution;

        public RdFrontendReferenceData ReferenceData { get; }

        public FrontendDocumentRangeOccurrence(RdFrontendReferenceData referenceData, ISolution solution)
        {
            mySolution = solution;
            // Offsets here are relative to the line; GetTextRange in the info provider builds its
            // range from Position's start and end offsets instead.
            OccurrenceRange = new TextRange(referenceData.StartOffsetInLine, referenceData.EndOffsetInLine);
            
            ReferenceData = referenceData;
            DocumentCoords = new DocumentCoords((Int32<DocLine>)referenceData.LineNumber, (Int32<DocColumn>)referenceData.StartOffsetInLine);
            PresentationOptions = new OccurrencePresentationOptions();
        }
        
        public virtual bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus, TabOptions tabOptions = TabOptions.SelectWithContext)
        {
            // Blocking call to the frontend that sends only Position; the method returns true
            // whatever the frontend replies.
            solution.GetProtocolSolution().GetRdEndpointsNavigator().NavigateToFrontendPosition.Sync(new RdNavigateToFrontendPositionArgs(ReferenceData.Position));
            return true;
        }

        public ISolution GetSolution()
        {
            return mySolution;
        }

        public OccurrenceType OccurrenceType => OccurrenceType.Occurrence;
        public bool IsValid => true;
        
        public string DumpToString()
        {
            return $"({ReferenceData.LineNumber + 1}: {ReferenceData.StartOffsetInLine + 1}) {ReferenceData.LineText}";
        }

        public OccurrencePresentationOptions PresentationOptions { get; set; }

        public override string ToString()
        {
            return DumpToString();
        }

        public string Line => ReferenceData.LineText;
        public TextRange OccurrenceRange { get; }
        public DocumentCoords DocumentCoords { get; }
    }
}
