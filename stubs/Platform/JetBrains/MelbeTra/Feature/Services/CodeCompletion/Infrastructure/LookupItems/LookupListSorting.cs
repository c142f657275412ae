// Stand-in for the vendor platform's LookupListSorting: the order of the items of a completion list.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public enum LookupListSorting
  {
    ByRelevance,
    Alphabetically
  }
}
