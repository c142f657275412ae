// Stand-in for the vendor platform's ResxEditorItemsActionGroup: the group of the editor's entries' actions.
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions
{
  [ActionGroup("ResxEditor.ItemsGroup")]
  public class ResxEditorItemsActionGroup
  {
  }
}
