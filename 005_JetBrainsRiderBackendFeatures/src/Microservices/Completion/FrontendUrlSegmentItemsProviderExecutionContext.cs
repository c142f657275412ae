/*
 * Holds the endpoint list fetched once from the front end, which segment completion then filters
 * by prefix.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Microservices.Completion
{
  public class FrontendUrlSegmentItemsProviderExecutionContext
  {
    public FrontendUrlSegmentItemsProviderExecutionContext(List<RdFrontendCompletionItem> items)
    {
      Items = items;
    }
    public List<RdFrontendCompletionItem> Items { get; }
  }
}
