// Stand-in for the vendor platform's SearchImplementorsPattern: which implementing members a search finds.
namespace JetBrains.MelbeTra.Psi.Search
{
  public enum SearchImplementorsPattern
  {
    ALL_OVERRIDDEN_MEMBERS
  }
}
