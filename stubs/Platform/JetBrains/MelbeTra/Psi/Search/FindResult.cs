// Stand-in for the vendor platform's FindResult: what a search found.
namespace JetBrains.MelbeTra.Psi.Search
{
  public abstract class FindResult
  {
  }
}
