// Stand-in for the vendor platform's UrlQueryParameterItemsProviderBase: completion items of a URL's query
// parameters, from the endpoints that a provider knows.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.Providers
{
  public abstract class UrlQueryParameterItemsProviderBase<TExecutionContext> : ItemsProviderOfSpecificContext<UrlQueryParameterCodeCompletionContext>
  {
    protected abstract TExecutionContext CreateSingleExecutionContext(UrlQueryParameterCodeCompletionContext context);
    protected abstract IReadOnlyList<string> GetAvailableQueryParameters(UrlPath urlPath, TExecutionContext context);

    /// <summary>Adds an item for each query parameter of the endpoints of the path.</summary>
    protected override bool AddLookupItems(UrlQueryParameterCodeCompletionContext context, IItemsCollector collector)
    {
      var names = GetAvailableQueryParameters(context.UrlPath, CreateSingleExecutionContext(context)).Distinct().ToList();
      foreach (var name in names)
        collector.Add(new EndpointLookupItem(new EndpointLookupItemInfo(new[] { new EndpointLookupItemPart(name, EndpointLookupItemPartType.Name) }, null, null, null)));
      return names.Count > 0;
    }
  }
}
