// Stand-in for the vendor platform's SearchPattern: what a search of usages looks for.
namespace JetBrains.MelbeTra.Psi.Search
{
  [System.Flags]
  public enum SearchPattern
  {
    REFERENCES = 1,
    FIND_USAGES = REFERENCES
  }
}
