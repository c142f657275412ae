// Stand-in for the vendor platform's ChooseColumnsAction: an action of the editor's toolbar (the IDE runs it by its id).
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions
{
  [Action("ResxEditor.ChooseColumnsAction", "Choose Columns")]
  public class ChooseColumnsAction
  {
  }
}
