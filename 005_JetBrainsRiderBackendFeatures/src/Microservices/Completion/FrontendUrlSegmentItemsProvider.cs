/*
 * Offers URL path completions in C# strings, built from endpoint paths that the front end reports.
 * CreateSingleExecutionContext fetches the endpoint list once over the protocol. GetItemInfos
 * keeps each endpoint whose path starts with the typed path and turns the rest of that path into
 * lookup parts. AppendSegments converts each remaining segment into parts, and it drops the whole
 * endpoint if any segment cannot be shown.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.Providers;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.Application.Threading;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.UI;
using System;
using JetBrains.Rider.Model;
using JetBrains.UI.ThemedIcons;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Microservices.Completion
{
  [Language(typeof(CSharpLanguage))]
  public class FrontendUrlSegmentItemsProvider :
    UrlSegmentItemsProviderBase<FrontendUrlSegmentItemsProviderExecutionContext>
  {
    public FrontendUrlSegmentItemsProvider(ShellLocks shellLocks) : base(shellLocks)
    {
    }

    protected override FrontendUrlSegmentItemsProviderExecutionContext CreateSingleExecutionContext(
      UrlSegmentCodeCompletionContext completionContext)
    {
      // The blocking protocol call waits for up to 30 seconds, so it must not run on the main
      // thread; the assertion checks this before waiting.
      try
      {
        var s = Stopwatch.StartNew();
        var solution = completionContext.BasicContext.Solution;
        var endpointsCompletionProvider = solution.GetComponent<RiderFrontendEndpointsCompletionProviderHost>().Provider;
        var request = new RdUrlResolveRequest(null, null, UrlPathUtil.ToRdUrlPath(completionContext.UrlPath), null);
        solution.Locks.AssertNonMainThread();
        var items = endpointsCompletionProvider.GetCompletionItems.SyncInterruptible(request, TimeSpan.FromSeconds(30), 25);
        Logger.GetLogger<FrontendUrlSegmentItemsProvider>().Info($"FrontendUrlSegmentItemsProvider::FrontendSearchTime: \n{s.Elapsed}");
        return new FrontendUrlSegmentItemsProviderExecutionContext(items);
      }
      catch (TimeoutException e)
      {
        Logger.LogException(e);
        return new FrontendUrlSegmentItemsProviderExecutionContext(new());
      }
    }

    protected override IReadOnlyList<EndpointLookupItemInfo> GetItemInfos(UrlPath urlPath, FrontendUrlSegmentItemsProviderExecutionContext singleExecutionContext,
      UrlSegmentCodeCompletionContext completionContext)
    {
      var endpointLookupItemInfos = new List<EndpointLookupItemInfo>();
      foreach (var (url, description, queryParams, icon) in singleExecutionContext.Items)
      {
        var urls = new UrlPath().WithSegments(url.Segments.Select(UrlPathUtil.ToUrlPathSegment));
        if (!urls.HasPrefix(urlPath))
          continue;

        var parts = new List<EndpointLookupItemPart>();
        var appendSlash = false;
        var success = true;
        // Only the segments after the typed ones become the suggestion. Example: typed "api" and
        // endpoint "api/users/{id}" skip one segment and give the parts "users", "/", "{id}". A
        // "/" goes between segments but not before the first.
        foreach (var pathSegment in urls.PathSegments.Skip(urlPath.PathSegments.Count))
        {
          if (appendSlash)
            parts.Add(new EndpointLookupItemPart("/", EndpointLookupItemPartType.Name));
          appendSlash = true;

          success = AppendSegments(pathSegment, parts);
          if (!success) break;
        }

        if (!success) continue;
        // An endpoint that adds no text, such as one whose path equals the typed path and so
        // leaves no segments, is not offered.
        if (parts.Any(x => !string.IsNullOrEmpty(x.UnescapedValue)))
          endpointLookupItemInfos.Add(new EndpointLookupItemInfo(
            parts,
            completionContext.CurrentSegmentPartSource.Literal,
            description,
            PsiMicroservicesThemedIcons.Endpoint.Id));
      }

      return endpointLookupItemInfos;
    }

    /// <summary>
    /// Returns false as soon as a segment is unknown or of an unhandled type. The false value
    /// passes up through nested composite segments. Parts added before that point stay in the list,
    /// but the caller then drops the endpoint.
    /// </summary>
    private bool AppendSegments(UrlPathSegment urlPathSegment, List<EndpointLookupItemPart> parts)
    {
      switch (urlPathSegment)
      {
        case CompositeUrlPathSegment urlPathSegmentList:
        {
          foreach (var nestedSegment in urlPathSegmentList.Segments)
          {
            if (!AppendSegments(nestedSegment, parts)) return false;
          }

          break;
        }
        case EmptyUrlPathSegment _:
        {
          break;
        }
        case ExactUrlPathSegment exactSegment:
        {
          parts.Add(new EndpointLookupItemPart(exactSegment.Value,
            EndpointLookupItemPartType.Name));
          break;
        }
        case UnknownUrlPathSegment _:
        {
          return false;
        }
        case VariableUrlPathSegment variableSegment:
        {
          // A variable segment is shown as "{name}" and marked with the UrlPath part type, unlike
          // literal names.
          parts.Add(new EndpointLookupItemPart("{" + variableSegment.VariableName + "}", EndpointLookupItemPartType.UrlPath));
          break;
        }
        default:
        {
          return false;
        }
      }

      return true;
    }
  }
}
