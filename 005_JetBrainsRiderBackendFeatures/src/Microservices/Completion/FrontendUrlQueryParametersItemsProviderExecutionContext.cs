/*
 * Holds the endpoint list fetched once from the front end, so query parameter lookups reuse it
 * without another protocol call.
 */
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Microservices.Completion
{
  public class FrontendUrlQueryParametersItemsProviderExecutionContext
  {
    public FrontendUrlQueryParametersItemsProviderExecutionContext(List<RdFrontendCompletionItem> items)
    {
      Items = items;
    }

    public List<RdFrontendCompletionItem> Items { get; }
  }
}
