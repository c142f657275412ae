// Stand-in for the vendor platform's helpers of documentation contexts: the completion item that a context is about.
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public static class QuickDocDataContextEx
  {
    public static ILookupItem GetCurrentLookupItem(this IDataContext context) => context.GetData(QuickDocDataConstants.CURRENT_LOOKUP_ITEM);
  }
}
