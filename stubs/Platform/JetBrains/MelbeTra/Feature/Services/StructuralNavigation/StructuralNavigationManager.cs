// Stand-in for the vendor platform's StructuralNavigationManager: moves an editor's selection to the
// next or previous element of the code's structure. The structure is the code model's, which is not
// here: there is no element to move to, so the fallback runs.
using System;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.StructuralNavigation
{
  [SolutionComponent]
  public class StructuralNavigationManager
  {
    public void MoveToNext(ITextControl textControl, ISolution solution, Action fallbackAction) => fallbackAction();
  }
}
