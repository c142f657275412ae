// Stand-in for the vendor platform's ICheckableAction: an action shown with a check mark, which the
// IDE updates (visible, checked, text) and executes in a data context.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public interface ICheckableAction : IAction
  {
    bool Update(IDataContext context, CheckedActionPresentation presentation);
    void Execute(IDataContext context);
  }
}
