// Stand-in for the vendor platform's definition of an action: updates and executes it in a data context.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.Application.UI.Actions.ActionManager
{
  public class ActionDef
  {
    private readonly System.Type myType;

    public ActionDef(System.Type type) => myType = type;

    /// <summary>Executes the action if its update allows it in the context; true when it ran.</summary>
    public bool EvaluateAndExecute(IActionManager actionManager, IDataContext context)
    {
      var action = (IExecutableAction)System.Activator.CreateInstance(myType);
      if (!action.Update(context, new ActionPresentation(), () => false)) return false;
      action.Execute(context, () => { });
      return true;
    }
  }
}
