// Stand-in for the vendor platform's DeclaredElementTypeUsageInfo: the element of the code that a
// navigation's search is about.
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public class DeclaredElementTypeUsageInfo
  {
    public DeclaredElementTypeUsageInfo(IDeclaredElement declaredElement) { DeclaredElement = declaredElement; }

    public IDeclaredElement DeclaredElement { get; }

    /// <summary>The element while it is valid, else null.</summary>
    [CanBeNull] public IDeclaredElement GetValidDeclaredElement() => DeclaredElement != null && DeclaredElement.IsValid() ? DeclaredElement : null;
  }
}
