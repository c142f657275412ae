// Stand-in for the vendor platform's ShowCommentsAction: the toolbar's switch of the entries' comments.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions
{
  [Action("ResxEditor.ShowCommentsAction", "Show Comments")]
  public class ShowCommentsAction
  {
  }
}
