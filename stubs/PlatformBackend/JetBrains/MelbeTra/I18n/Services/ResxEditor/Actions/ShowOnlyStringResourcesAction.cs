// Stand-in for the vendor platform's ShowOnlyStringResourcesAction: the toolbar's filter of the string entries.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions
{
  [Action("ResxEditor.ShowOnlyStringResourcesAction", "Show Only String Resources")]
  public class ShowOnlyStringResourcesAction
  {
  }
}
