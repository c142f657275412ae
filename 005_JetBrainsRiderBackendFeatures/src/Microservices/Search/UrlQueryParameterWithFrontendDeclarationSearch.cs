/*
 * Extends the URL query parameter declaration search so that its results also include declarations
 * found in the frontend. The shell part only swaps in its own request type. That request runs the
 * backend search first, then asks the client synchronously for declarations with the same path and
 * short name, and appends each one as a FrontendUrlQueryParameterOccurrence to the backend
 * results.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;
using JetBrains.Diagnostics;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Navigation.SearchContexts;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Presentation;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements;
using JetBrains.MelbeTra.Features.Web.Navigation.Microservices.QueryParameters;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.AspRouteTemplates;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.Rider.Backend.Features.Microservices.Navigation;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
    [ShellFeaturePart]
    internal class UrlQueryParameterWithFrontendDeclarationSearch : UrlQueryParameterDeclarationSearch
    {
        /// <summary>
        /// Only initialTarget is used; the data context and the element argument are not passed to
        /// the request.
        /// </summary>
        protected override SearchDeclarationsRequest CreateSearchRequest(IDataContext dataContext, DeclaredElementTypeUsageInfo element,
            DeclaredElementTypeUsageInfo initialTarget)
        {
            return new UrlQueryParameterWithFrontendSearchDeclarationRequest(initialTarget);
        }
    }
    
    public class UrlQueryParameterWithFrontendSearchDeclarationRequest : UrlQueryParameterSearchDeclarationRequest
    {
        public UrlQueryParameterWithFrontendSearchDeclarationRequest(DeclaredElementTypeUsageInfo declaredElementInfo) : base(declaredElementInfo)
        {
        }
        
        public override ICollection<IOccurrence> Search(IProgressIndicator progressIndicator)
        {
            // If the TimeoutException is raised before base.Search has returned, the catch still
            // sees null here and answers with an empty list.
            ICollection<IOccurrence> requestItems = null;
            try
            {
                // The returned collection is added to below, so base.Search must hand back one
                // that accepts Add.
                requestItems = Assertion.NotNull(base.Search(progressIndicator), "base.Search(progressIndicator)");
                var finder = Solution.GetProtocolSolution().GetRdEndpointsFinder();
                // The target must still resolve to a query parameter element, otherwise the
                // assertion fails, and that failure is not caught by the TimeoutException handler.
                var routeData = Assertion.NotNull(Target.GetValidDeclaredElement() as IUrlQueryParameterDeclaredElement, "Target.GetValidDeclaredElement() as IUrlQueryParameterDeclaredElement");
                // Synchronous round trip to the client. A timeout jumps to the catch block, which
                // returns the backend results gathered so far.
                var references = finder.FindFrontendUrlQueryParameterDeclarations.SyncInterruptible(
                    new RdFindFrontedUrlQueryParameterReferencesRequest(routeData.Path.ToRdUrlPath(), routeData.ShortName));
                foreach (var frontendReferenceData in references)
                {
                    // Frontend declarations follow the backend ones in the same collection, with
                    // no check for duplicates.
                    requestItems.Add(new FrontendUrlQueryParameterOccurrence(frontendReferenceData, Solution));
                }

                return requestItems;
            }
            catch (TimeoutException e)
            {
                // log and return the backend occurrences found so far
                Logger.LogException(e);
                // On timeout the caller gets the occurrences the backend search had already found.
                return requestItems ?? EmptyList<IOccurrence>.Instance;
            }
        }
    }
}
