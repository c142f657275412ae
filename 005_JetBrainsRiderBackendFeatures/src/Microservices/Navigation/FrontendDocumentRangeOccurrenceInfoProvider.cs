/*
 * Answers the occurrence-information queries for frontend occurrences. They have no declared
 * element, type, namespace or backend source file, so those queries return null or a fake pointer.
 * The text range and project element come from the record's Position: its offsets give the range,
 * and its FileId is looked up through the project model view host.
 */
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Pointers;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Microservices.Navigation
{
    [SolutionFeaturePart]
    public class FrontendDocumentRangeOccurrenceInfoProvider : IOccurrenceInformationProvider
    {
        private readonly ProjectModelViewHost myProjectModelViewHost;

        public FrontendDocumentRangeOccurrenceInfoProvider(ProjectModelViewHost projectModelViewHost)
        {
            myProjectModelViewHost = projectModelViewHost;
        }
        
        
        public IDeclaredElementEnvoy GetTypeMember(IOccurrence occurrence)
        {
            return null;
        }

        public IDeclaredElementEnvoy GetTypeElement(IOccurrence occurrence)
        {
            return null;
        }

        public IDeclaredElementEnvoy GetNamespace(IOccurrence occurrence)
        {
            return null;
        }

        public OccurrenceMergeContext GetMergeContext(IOccurrence occurrence)
        {
            // Keyed by a fresh object on each call, so this context is not shared with any other
            // occurrence's context.
            return new OccurrenceMergeContext(new object());
        }

        public TextRange GetTextRange(IOccurrence occurrence)
        {
            // Asserts instead of returning a default, so callers must check IsApplicable first;
            // any other occurrence type fails here.
            var frontendItemOccurrence = Assertion.NotNull(occurrence as FrontendDocumentRangeOccurrence, "occurrence as FrontendDocumentRangeOccurrence");
            // Unlike OccurrenceRange, which uses in-line offsets, this range takes Position's
            // start and end offsets.
            return new TextRange(frontendItemOccurrence.ReferenceData.Position.StartOffset, frontendItemOccurrence.ReferenceData.Position.EndOffset);
        }

        public ProjectModelElementEnvoy GetProjectModelElementEnvoy(IOccurrence occurrence)
        {
            var frontendItemOccurrence = Assertion.NotNull(occurrence as FrontendDocumentRangeOccurrence, "occurrence as FrontendDocumentRangeOccurrence");
            // The file id sent by the frontend must map to a known project model item; an unknown
            // id fails the assertion.
            var element = Assertion.NotNull(myProjectModelViewHost.GetItemById<IProjectModelElement>(frontendItemOccurrence.ReferenceData.Position.FileId), "myProjectModelViewHost.GetItemById<IProjectModelElement>(frontendItemOccurrence.ReferenceData.Position.FileId)");
            var solution = Assertion.NotNull(occurrence.GetSolution(), "occurrence.GetSolution()");

            return new ProjectModelElementEnvoy(element, solution, ProjectModelElementPointerManager.GetInstance(solution));
        }

        public SourceFilePtr GetSourceFilePtr(IOccurrence occurrence)
        {
            return SourceFilePtr.Fake;
        }

        public bool IsApplicable(IOccurrence occurrence)
        {
            return occurrence is FrontendDocumentRangeOccurrence;
        }
    }
}
