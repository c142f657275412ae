// Stand-in for the vendor platform's ICallHierarchyLanguageSpecific: a language's element whose calls a data context asks for.
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy
{
  public interface ICallHierarchyLanguageSpecific
  {
    IDeclaredElement GetDeclaredElementForIncomingCalls(IDataContext dataContext);
  }
}
