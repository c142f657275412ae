/*
 * Frontend occurrence produced by URL segment declaration searches; navigating logs a path-segment
 * usage statistic and then defers to the base class, which asks the frontend to move to the
 * recorded position.
 */
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Web.Endpoints.Statistics;
using JetBrains.Rider.Backend.Features.Microservices.Search;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Microservices.Navigation
{
    public class FrontendUrlSegmentParameterOccurrence : FrontendDocumentRangeOccurrence
    {
        public FrontendUrlSegmentParameterOccurrence(RdFrontendReferenceData referenceData, ISolution solution) : base(referenceData, solution)
        {
        }

        public override bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus,
            TabOptions tabOptions = TabOptions.SelectWithContext)
        {
            // Logging precedes base.Navigate, so it runs whether or not the frontend call
            // succeeds.
            solution.GetComponent<EndpointsUsages>().LogNavigateToPathSegmentDeclaration(solution);
            return base.Navigate(solution, windowContext, transferFocus, tabOptions);
        }
    }
}
