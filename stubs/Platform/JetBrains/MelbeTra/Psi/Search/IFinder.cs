// Stand-in for the vendor platform's IFinder: finds the references to elements of the code.
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Search
{
  public interface IFinder
  {
    IReference[] FindAllReferences(IDeclaredElement element);
  }
}
