// Stand-in for the vendor platform's handlers of the actions: evaluates an action in a data context. The IDE's
// actions are a host's: an action of no type of the running product is not available.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Loader;

namespace JetBrains.Application.UI.ActionsRevised.Handlers
{
  public sealed class ActionHandlers
  {
    public EvaluatedAction Evaluate(IActionDefWithId actionDef, IDataContext context) => new EvaluatedAction(false, actionDef.ActionId, null, () => { });
  }
}
