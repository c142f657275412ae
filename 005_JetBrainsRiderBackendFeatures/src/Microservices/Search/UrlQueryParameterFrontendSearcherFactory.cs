/*
 * Adds frontend usages of URL query parameters to find-usages results for C# and route template
 * elements. For a query parameter element that is not backend-only, it asks the client
 * synchronously for usages matching the element's path and short name. Each returned record is
 * wrapped in a FrontendReferencesFindResult, which the occurrence provider later turns into an
 * occurrence.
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
using JetBrains.MelbeTra.Features.Web.Navigation.Microservices.QueryParameters;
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
    internal class UrlQueryParameterFrontendSearcherFactory : DomainSpecificSearcherFactoryBase
    {
        public override bool IsCompatibleWithLanguage(PsiLanguageType languageType)
        {
            return languageType.Is<CSharpLanguage>() || languageType.Is<RouteTemplateLanguage>();
        }

        public override IEnumerable<FindResult> GetRelatedFindResults(IDeclaredElement element)
        {
            try
            {
                var declaredElement = element as IUrlQueryParameterDeclaredElement;
                // Elements that are not query parameters, and backend-only ones, get no frontend
                // search.
                if (declaredElement == null || element is BackendOnlyUrlQueryParameterDeclaredElement)
                {
                    return EmptyList<FindResult>.Instance;
                }

                var solution = element.GetSolution();
                // The blocking protocol call completes inside the try, but the Select wrapping
                // runs lazily when the caller enumerates, after this handler no longer applies.
                return solution.GetProtocolSolution().GetRdEndpointsFinder().FindFrontendUrlQueryParameterUsages
                    .SyncInterruptible(new RdFindFrontedUrlQueryParameterReferencesRequest(declaredElement.Path.ToRdUrlPath(), declaredElement.ShortName))
                    .Select(x => new FrontendReferencesFindResult(x, solution));
            }
            catch (TimeoutException e)
            {
                // log and fallback to backend searches
                Logger.LogException(e);
                return EmptyList<FindResult>.Enumerable;
            }
        }
    }
}
