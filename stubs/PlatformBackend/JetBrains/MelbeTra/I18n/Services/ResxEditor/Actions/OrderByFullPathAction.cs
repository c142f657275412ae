// Stand-in for the vendor platform's OrderByFullPathAction: the toolbar's switch of the entries' order by their files.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions
{
  [Action("ResxEditor.OrderByFullPathAction", "Order by Full Path")]
  public class OrderByFullPathAction
  {
  }
}
