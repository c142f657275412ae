// Stand-in for the vendor platform's QuickDocCandidatesProvider: where the context names several declared elements,
// the documentation is chosen from a menu of those candidates rather than shown at once.
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  [SolutionComponent]
  public class QuickDocCandidatesProvider
  {
    public bool CanNavigate(IDataContext context)
    {
      var declaredElements = context.GetData(PsiDataConstants.DECLARED_ELEMENTS);
      return declaredElements != null && declaredElements.Distinct().Count() > 1;
    }
  }
}
