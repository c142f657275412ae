// Stand-in for the vendor platform's IActionWithUpdateRequirement: an action that names what must
// hold (committed documents, say) before the IDE updates it.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public interface IActionWithUpdateRequirement
  {
    IActionRequirement GetRequirement(IDataContext dataContext);
  }
}
