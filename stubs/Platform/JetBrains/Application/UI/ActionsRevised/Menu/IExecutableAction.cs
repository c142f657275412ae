// Stand-in for the vendor platform's IExecutableAction: an action of the shell: whether it can run
// in a data context, and what it does there.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public interface IExecutableAction
  {
    bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate);
    void Execute(IDataContext context, DelegateExecute nextExecute);
  }
}
