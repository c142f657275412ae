/*
 * Frontend occurrence for a URL query parameter declaration; it records a usage statistic for
 * query parameter navigation, then navigates exactly as its base class does.
 */
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Web.Endpoints.Statistics;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Microservices.Navigation
{
    public class FrontendUrlQueryParameterOccurrence : FrontendDocumentRangeOccurrence
    {
        public FrontendUrlQueryParameterOccurrence(RdFrontendReferenceData referenceData, ISolution solution) : base(referenceData, solution)
        {
        }

        public override bool Navigate(ISolution solution, PopupWindowContextSource windowContext, bool transferFocus,
            TabOptions tabOptions = TabOptions.SelectWithContext)
        {
            // Logged first, so the statistic is recorded even if the frontend navigation call then
            // throws.
            solution.GetComponent<EndpointsUsages>().LogNavigateToQueryParameterDeclaration(solution);
            return base.Navigate(solution, windowContext, transferFocus, tabOptions);
        }
    }
}
