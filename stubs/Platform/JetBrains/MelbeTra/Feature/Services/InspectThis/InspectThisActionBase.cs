// Stand-in for the vendor platform's InspectThisActionBase: the action that runs a provider's inspect-this
// entries for its data context.
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.InspectThis
{
  public abstract class InspectThisActionBase<TProvider> : IExecutableAction where TProvider : class, IInspectThisProvider
  {
    protected abstract RichText Caption { get; }

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(ProjectModelDataConstants.SOLUTION) != null;

    /// <summary>Runs the first entry that the solution's provider offers for the context.</summary>
    public void Execute(IDataContext context, DelegateExecute nextExecute) =>
      context.GetData(ProjectModelDataConstants.SOLUTION)?.GetComponent<TProvider>().CreateWorkflow(context).FirstOrDefault()?.Execute();
  }
}
