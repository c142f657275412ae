/*
 * Extends the URL segment declaration search so that its results include declarations the frontend
 * reports for the same path. The shell part substitutes its own request. That request runs the
 * backend search, then queries the client synchronously by path and appends each returned record
 * as a FrontendUrlSegmentParameterOccurrence.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Diagnostics;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements;
using JetBrains.MelbeTra.Features.Web.Navigation.Microservices.UrlSegments;
using JetBrains.Rider.Backend.Features.Microservices.Navigation;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
    [ShellFeaturePart]
    internal class UrlSegmentWithFrontendDeclarationSearch : UrlSegmentDeclarationSearch
    {
        /// <summary>
        /// The data context and element are ignored; the request is built from initialTarget alone.
        /// </summary>
        protected override SearchDeclarationsRequest CreateSearchRequest(IDataContext dataContext, DeclaredElementTypeUsageInfo element,
            DeclaredElementTypeUsageInfo initialTarget)
        {
            return new UrlSegmentWithFrontendSearchDeclarationRequest(initialTarget);
        }
    }

    public class UrlSegmentWithFrontendSearchDeclarationRequest : UrlSegmentSearchDeclarationRequest
    {
        public UrlSegmentWithFrontendSearchDeclarationRequest(DeclaredElementTypeUsageInfo declaredElementInfo) : base(declaredElementInfo)
        {
        }
        
        public override ICollection<IOccurrence> Search(IProgressIndicator progressIndicator)
        {
            // Null until base.Search returns; if a timeout arrives before that, the catch answers
            // with an empty list instead.
            ICollection<IOccurrence> requestItems = null;
            try
            {
                // The backend results are returned with the frontend items added to them, so this
                // collection must accept Add.
                requestItems = Assertion.NotNull(base.Search(progressIndicator), "base.Search(progressIndicator)");
                var finder = Solution.GetProtocolSolution().GetRdEndpointsFinder();
                // A target that no longer resolves to a URL segment element fails this assertion,
                // which the timeout handler does not catch.
                var segmentData = Assertion.NotNull(Target.GetValidDeclaredElement() as IUrlSegmentDeclaredElement, "Target.GetValidDeclaredElement() as IUrlSegmentDeclaredElement");
                // A timeout here returns the backend items already collected in requestItems.
                var references = finder.FindFrontendUrlPathDeclarations.SyncInterruptible(
                    new RdFindFrontendUrlPathReferencesRequest(segmentData.Path.ToRdUrlPath()));
                foreach (var frontendReferenceData in references)
                {
                    // Appended after the backend items, with no check for duplicates.
                    requestItems.Add(new FrontendUrlSegmentParameterOccurrence(frontendReferenceData, Solution));
                }

                return requestItems;
            }
            catch (TimeoutException e)
            {
                // log and return the backend occurrences found so far
                Logger.LogException(e);
                return requestItems ?? EmptyList<IOccurrence>.Instance;
            }
        }
    }
}
