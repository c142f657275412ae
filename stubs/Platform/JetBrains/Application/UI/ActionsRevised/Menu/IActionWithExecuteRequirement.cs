// Stand-in for the vendor platform's IActionWithExecuteRequirement: an action that names what must
// hold (committed documents, say) before the IDE executes it.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public interface IActionWithExecuteRequirement
  {
    IActionRequirement GetRequirement(IDataContext dataContext);
  }
}
