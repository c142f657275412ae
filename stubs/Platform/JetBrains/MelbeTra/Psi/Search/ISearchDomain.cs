// Stand-in for the vendor platform's ISearchDomain: the files and modules a search looks in.
namespace JetBrains.MelbeTra.Psi.Search
{
  public interface ISearchDomain
  {
  }
}
