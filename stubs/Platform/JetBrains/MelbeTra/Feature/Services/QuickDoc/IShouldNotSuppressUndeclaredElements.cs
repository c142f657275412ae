// Stand-in for the vendor platform's IShouldNotSuppressUndeclaredElements: a language's service that keeps the hover documentation at an offset where no element is declared.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public interface IShouldNotSuppressUndeclaredElements
  {
    bool Check(IFile file, int offset);
  }
}
