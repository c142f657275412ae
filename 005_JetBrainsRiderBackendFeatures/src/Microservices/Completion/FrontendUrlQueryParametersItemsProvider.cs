/*
 * Offers query parameter names during C# URL string completion, taken from endpoints that the
 * front end reports over the protocol. It first asks the front end for every endpoint known for
 * the typed path and keeps the list as an execution context. From that list, it then gathers the
 * query parameter names of the endpoints whose path matches the typed path.
 */
using System;
using System.Diagnostics;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.Providers;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Microservices.Completion
{
  [Language(typeof(CSharpLanguage))]
  public class FrontendUrlQueryParametersItemsProvider : UrlQueryParameterItemsProviderBase<FrontendUrlQueryParametersItemsProviderExecutionContext>
  {
    protected override FrontendUrlQueryParametersItemsProviderExecutionContext CreateSingleExecutionContext(
      UrlQueryParameterCodeCompletionContext context)
    {
      // This method blocks the calling thread for up to 30 seconds while the front end answers.
      // The main-thread assertion comes just before the blocking call. Only the URL path is sent
      // in the request; its other fields are null.
      try
      {
        var s = Stopwatch.StartNew();
        var solution = context.BasicContext.Solution;
        var endpointsCompletionProvider = solution.GetComponent<RiderFrontendEndpointsCompletionProviderHost>().Provider;
        var request = new RdUrlResolveRequest(null, null, UrlPathUtil.ToRdUrlPath(context.UrlPath), null);
        solution.Locks.AssertNonMainThread();
        var items = endpointsCompletionProvider.GetCompletionItems.SyncInterruptible(request, TimeSpan.FromSeconds(30), 25);
        Logger.GetLogger<FrontendUrlSegmentItemsProvider>().Info($"FrontendUrlQueryParametersItemsProvider::FrontendSearchTime: \n{s.Elapsed}");
        return new FrontendUrlQueryParametersItemsProviderExecutionContext(items);
      }
      catch(TimeoutException e)
      {
        Logger.LogException(e);
        return new FrontendUrlQueryParametersItemsProviderExecutionContext(new());
      }
    }

    protected override System.Collections.Generic.IReadOnlyList<string> GetAvailableQueryParameters(
      UrlPath urlPath,
      FrontendUrlQueryParametersItemsProviderExecutionContext context)
    {
      var lst = new System.Collections.Generic.List<string>();
      // Each endpoint's protocol segments are converted back to a UrlPath so they can be compared
      // with the typed path. Names from several matching endpoints are added in order, without
      // removing duplicates.
      foreach (var (url,description,queryParams,icon) in context.Items)
      {
        var urls = new UrlPath().WithSegments(url.Segments.Select(UrlPathUtil.ToUrlPathSegment));
        if (urls.Matches(urlPath))
          lst.AddRange(queryParams.Select(x=> x.Name));
      }

      return lst;
    }
  }
}
