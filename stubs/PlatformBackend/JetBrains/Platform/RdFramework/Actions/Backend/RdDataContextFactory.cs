// Stand-in for the vendor platform's RdDataContextFactory: the backend's data context of the IDE's
// data context of an action: the solution, and the editor (with its document) that it names.
using JetBrains.Application.DataContext;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DataContext;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Platform.RdFramework.Actions.Backend
{
  [ShellComponent]
  public class RdDataContextFactory
  {
    private readonly SolutionsManager mySolutionsManager;

    public RdDataContextFactory(SolutionsManager solutionsManager) { mySolutionsManager = solutionsManager; }

    public IDataContext CreateDataContextFrom(Lifetime lifetime, RdDataContext context)
    {
      var data = new Dictionary<string, object>();
      var solution = mySolutionsManager.Solution;
      if (solution != null)
      {
        data[ProjectModelDataConstants.SOLUTION.Name] = solution;
        var textControl = context?.TextControlId == null ? null : solution.GetComponent<ITextControlHost>().TryGetTextControl(context.TextControlId);
        if (textControl != null) data[TextControlDataConstants.TEXT_CONTROL.Name] = textControl;
      }
      return DataContexts.Instance.CreateWithDataRules(lifetime, data);
    }
  }
}
