// Stand-in for the vendor platform's UrlSegmentItemsProviderBase: completion items of a URL's next path
// segments, from the endpoints that a provider knows.
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.Providers
{
  public abstract class UrlSegmentItemsProviderBase<TExecutionContext> : ItemsProviderOfSpecificContext<UrlSegmentCodeCompletionContext>
  {
    protected UrlSegmentItemsProviderBase(ShellLocks shellLocks) { ShellLocks = shellLocks; }

    protected ShellLocks ShellLocks { get; }

    protected abstract TExecutionContext CreateSingleExecutionContext(UrlSegmentCodeCompletionContext completionContext);
    protected abstract IReadOnlyList<EndpointLookupItemInfo> GetItemInfos(UrlPath urlPath, TExecutionContext singleExecutionContext,
      UrlSegmentCodeCompletionContext completionContext);

    /// <summary>Adds an item for each endpoint path that continues the path before the caret.</summary>
    protected override bool AddLookupItems(UrlSegmentCodeCompletionContext context, IItemsCollector collector)
    {
      var infos = GetItemInfos(context.UrlPath, CreateSingleExecutionContext(context), context);
      foreach (var info in infos) collector.Add(new EndpointLookupItem(info));
      return infos.Count > 0;
    }
  }
}
