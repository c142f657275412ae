/*
 * Adds frontend usages of URL path segments to find-usages results for C# and route template
 * elements. For a segment element that is not backend-only, it sends the element's path to the
 * client in a blocking call. Each returned record is wrapped in a FrontendReferencesFindResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements;
using JetBrains.MelbeTra.Features.Web.Navigation.Microservices.UrlSegments;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.AspRouteTemplates;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
    [PsiComponent]
    internal class UrlSegmentFrontendSearcherFactory : DomainSpecificSearcherFactoryBase
    {
        public override bool IsCompatibleWithLanguage(PsiLanguageType languageType)
        {
            return languageType.Is<CSharpLanguage>() || languageType.Is<RouteTemplateLanguage>();
        }

        public override IEnumerable<FindResult> GetRelatedFindResults(IDeclaredElement element)
        {
            try
            {
                var declaredElement = element as IUrlSegmentDeclaredElement;
                // Other element kinds and backend-only segments skip the client round trip.
                if (declaredElement == null || element is BackendOnlyUrlSegmentDeclaredElement)
                {
                    return EmptyList<FindResult>.Instance;
                }

                var solution = element.GetSolution();
                // The request carries only the path, unlike the query parameter searcher, which
                // also sends a name; the blocking call finishes inside the try, while the Select
                // wrapping runs lazily when the caller enumerates.
                return solution.GetProtocolSolution().GetRdEndpointsFinder().FindFrontendUrlPathUsages
                    .SyncInterruptible(new RdFindFrontendUrlPathReferencesRequest(declaredElement.Path.ToRdUrlPath()))
                    .Select(x => new FrontendReferencesFindResult(x, solution));
            }
            catch (TimeoutException e)
            {
                // log and fallback to backend searches
                Logger.LogException(e);
                return EmptyList<FindResult>.Instance;
            }
        }
    }
}
