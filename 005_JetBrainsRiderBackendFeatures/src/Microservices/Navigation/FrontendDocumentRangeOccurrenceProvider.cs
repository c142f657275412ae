/*
 * Turns find results produced by the frontend searchers into FrontendDocumentRangeOccurrence
 * instances; any other find result yields null.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.Rider.Backend.Features.Microservices.Search;

namespace JetBrains.Rider.Backend.Features.Microservices.Navigation
{
    /// <summary>
    /// Registered with priority 5 and created on demand from any thread.
    /// </summary>
    [OccurrenceProvider(Instantiation.DemandAnyThreadSafe, Priority = 5)]
    public class FrontendDocumentRangeOccurrenceProvider : IOccurrenceProvider
    {
        public IOccurrence MakeOccurrence(FindResult findResult)
        {
            if (findResult is FrontendReferencesFindResult frontendReferencesFindResult)
            {
                // The usage record and solution carried by the find result go straight into the
                // occurrence constructor.
                return new FrontendDocumentRangeOccurrence(frontendReferencesFindResult.FrontendEndpointUsageData, frontendReferencesFindResult.Solution);
            }

            return null;
        }
    }
}
