// Stand-in for the vendor platform's DeclaredElementInfo: the information of a completion item of an element of the code.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.Info
{
  public class DeclaredElementInfo
  {
    public DeclaredElementInfo(DeclaredElementInstance preferredDeclaredElement) { PreferredDeclaredElement = preferredDeclaredElement; }
    public DeclaredElementInstance PreferredDeclaredElement { get; }
  }
}
