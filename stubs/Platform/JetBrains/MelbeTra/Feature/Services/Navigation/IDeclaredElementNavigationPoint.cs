// Stand-in for the vendor platform's IDeclaredElementNavigationPoint: a navigation point of an element of the code.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public interface IDeclaredElementNavigationPoint : INavigationPoint
  {
    IDeclaredElement DeclaredElement { get; }
  }
}
