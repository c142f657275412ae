// Stand-in for the vendor platform's ResxEditorSafeDeleteAction: an action of the editor's entries (the IDE runs it by its id).
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions.Items
{
  [Action("ResxEditor.ResxEditorSafeDeleteAction", "Safe Delete")]
  public class ResxEditorSafeDeleteAction
  {
  }
}
